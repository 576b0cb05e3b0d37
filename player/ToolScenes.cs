// The editor's tool and test scenes, started with --scene NAME.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the tool and test scenes that Scenes.Register maps to names. Most create a root object
/// through B, add one behaviour and call B.Activate last, after everything it references exists;
/// TestPurchase also wires two buttons and an event system, and TreeAnalyzer builds no objects,
/// loading and analyzing the story directly.
/// </summary>
static class ToolScenes
{
    public static void Reparse()
    {
        B.Root("Reparse").Add<global::Reparse>();
        B.Activate();
    }

    public static void StringTest()
    {
        B.Root("StringTest").Add<global::StringTest>();
        B.Activate();
    }

    public static void TestCalculation()
    {
        // The message object is built first because the TestCalculation root receives it as
        // messagePrefab.
        GameObject prefabs = B.Holder("Prefabs");
        GameObject message = prefabs.Child("Message", 420, 60);
        Text text = message.Child("Text", 420, 60).Text();
        message.Add<LayoutElement>();
        message.Add<GUI_TextComponent>().Set("textObj", text);

        B.Root("TestCalculation").Add<global::TestCalculation>().Set(
            "messagePrefab", message.GetComponent<GUI_TextComponent>(),
            "testStrings", new[]
            {
                "Hello?",
                "Can anybody hear me? I found this radio in the basement.",
                "The signal is weak. I will try to describe where I am, so listen closely: there is a tower to the north, a river to the east and the old road runs south towards the city.",
            });
        B.Activate();
    }

    public static void TestPurchase()
    {
        GameObject root = B.Root("TestPurchase");
        var test = root.Add<testpurchase>();
        GameObject buy = root.Child("Buy", 400, 100);
        buy.Image();
        buy.Child("Text").Text("Buy");
        buy.OnClick(test.Buy);
        GameObject restore = root.Child("Restore", 400, 100);
        restore.Image();
        restore.Child("Text").Text("Restore");
        restore.OnClick(test.Restore);
        // Without an event system the Buy and Restore click handlers would receive no pointer
        // events.
        Scenes.EventSystem();
        B.Activate();
    }

    // The editor ran Story_TreeAnalyzer by hand: the story loaded as Game_Manager loads it, channel_1
    // analyzed from its first node; the analyzer logs its count.
    public static void TreeAnalyzer()
    {
        Story_Loader.LoadFiles();
        // Parse runs repeatedly until IsDone, so Analyze only sees a fully parsed story.
        while (!Story_Loader.IsDone)
            Story_Loader.Parse(100);
        new Story_TreeAnalyzer().Analyze(Story_Holder.GetHolder("channel_1"));
    }
}
