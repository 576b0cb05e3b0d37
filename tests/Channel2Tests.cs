using System;
using System.Collections.Generic;
using System.Reflection;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Channel2Tests
{
    // Jobs 12 to 15: `startstory channel_2 mc_1 and mc_2` makes beacon and downtown appear and pulse,
    // `switchchannel` shows the map and goes back; a swipe, Escape and the channel button switch
    // channels; a landmark click shows its messages in the overlay, Escape hides it; treason "no"
    // with v108_1_die unlocks mc_9_4 (suburbs); Hanna's info text on a click. A later start keeps
    // the key states and does not ask the treason question again.
    [Fact]
    public void KeysLandmarksSwitchingAndTreasonNo()
    {
        string data = PlayerRun.NewDataFolder();
        var s = PlayerRun.Screens(PlayerRun.Run(data, PlayerRun.FirstStart +
            "click Run to the river\nwait 7\nclick Go through the park\nwait 9.5\nscreen\nwait 4.5\nscreen\n" +
            "swipe -500 0\nwait 2\nscreen\nclick beacon\nwait 6\nscreen\nkey Escape\nwait 2\nscreen\n" +
            "click TreasonNo\nwait 3\nscreen\nclick HannaButton\nwait 3\nscreen\nkey Escape\nwait 2\nscreen\nquit\n"));

        Assert.Contains("[beacon] <pulse>", s[0]);
        Assert.Contains("[downtown] <pulse>", s[0]);
        Assert.DoesNotContain("No messages yet.", s[0]);
        Assert.Contains("The soldier wants to know where I am.", s[1]);
        Assert.DoesNotContain("[beacon]", s[1]);
        Assert.Contains("Tell the soldier where Hanna is?", s[2]);
        Assert.Contains("[TreasonNo] No", s[2]);
        Assert.Contains("<picture_beacon>", s[3]);
        Assert.Contains("BEACON: automatic message. The evacuation point is closed.", s[3]);
        Assert.Contains("Do not approach the beacon.", s[3]);
        Assert.DoesNotContain("BEACON: automatic message.", s[4]);
        Assert.DoesNotContain("[beacon] <pulse>", s[4]);
        Assert.Contains("[downtown] <pulse>", s[4]);
        Assert.Contains("[suburbs] <pulse>", s[5]);
        Assert.DoesNotContain("[TreasonNo]", s[5]);
        Assert.Contains("Hanna cannot hear this channel.", s[6]);
        Assert.Contains("Wait... I hear steps! Quick, what do I do?", s[7]);
        Assert.DoesNotContain("[suburbs]", s[7]);

        string later = PlayerRun.Screens(PlayerRun.Run(data, "wait 12\nclick ChannelButton\nwait 2\nscreen\nquit\n"))[0];
        Assert.Contains("[suburbs] <pulse>", later);
        Assert.DoesNotContain("[beacon] <pulse>", later);
        Assert.DoesNotContain("Tell the soldier where Hanna is?", later);
        Assert.DoesNotContain("No messages yet.", later);
    }
}

// Channel 2's view parts called in-process, on the stand-in engine's frames.
[Collection("StoryRules")]
public class Channel2RuleTests
{
    static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new ArgumentException(field);
    }

    static GameObject Child(GameObject parent, string name, float w, float h)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
        return go;
    }

    // Job 13: a message for a landmark other than the one shown keeps the spacing before it in
    // that landmark's list; each list: the entry line, then spacing and message for each message.
    [Fact]
    public void MessagesForAnotherLandmarkKeepTheirSpacingInTheirOwnList()
    {
        var root = new GameObject("Channel2", typeof(RectTransform));
        root.SetActive(false);
        try
        {
            Child(root, "Styles", 0, 0).AddComponent<Styles>();
            GameObject messageGo = Child(root, "Message", 1000, 100);
            messageGo.AddComponent<LayoutElement>();
            var message = messageGo.AddComponent<ES_Message>();
            message.textObj = Child(messageGo, "Text", 1000, 100).AddComponent<Text>();
            var spacing = Child(root, "Spacing", 1000, 12).AddComponent<ES_Spacing>();
            var scroller = (EnhancedScroller)Child(root, "LocationScroller", 1000, 1300).AddComponent(typeof(Game_Manager).Assembly.GetType("ES_LocationScroller"));
            var controller = Child(root, "LocationController", 0, 0).AddComponent<ES_LocationScrollerController>();
            Set(controller, "scroller", scroller);
            Set(controller, "messagePrefab", message);
            Set(controller, "spacingPrefab", spacing);
            root.SetActive(true);
            EngineLoop.Tick(0.02f);
            controller.Init("channel_2");

            Text_Localized text = GeneralTranslationHolder.I.GetText("c2_001");
            controller.AddNewMessage(text, "beacon", 0);
            controller.AddNewMessage(text, "downtown", 0);
            controller.AddNewMessage(text, "beacon", 0);

            controller.SwitchToLocation("downtown");
            Assert.Equal(3, controller.GetNumberOfCells(scroller));
            controller.SwitchToLocation("beacon");
            Assert.Equal(5, controller.GetNumberOfCells(scroller));
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(root);
        }
    }

    // Job 14: Hanna's info text; once it is hidden, its dots stop changing.
    [Fact]
    public void InfoTextDotsStopWhenTheTextIsHidden()
    {
        var go = new GameObject("HannaInfo", typeof(RectTransform));
        go.SetActive(false);
        try
        {
            go.AddComponent<CanvasGroup>().alpha = 0;
            var info = go.AddComponent<GUI_SystemMessageAnimator>();
            Text dots = Child(go, "Dots", 100, 50).AddComponent<Text>();
            Set(info, "leftMessage", Child(go, "Left", 450, 200).AddComponent<Text>());
            Set(info, "rightMessage", Child(go, "Right", 450, 200).AddComponent<Text>());
            Set(info, "dots", dots);
            go.SetActive(true);

            var seen = new HashSet<string>();
            for (int frame = 0; frame < 120; frame++)
            {
                if (frame == 1) info.StartAnimation(-1);
                if (frame == 30) info.StopAnimation();
                EngineLoop.Tick(1 / 30f);
                if (frame >= 90) seen.Add(dots.text);
            }
            Assert.Single(seen);
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(go);
        }
    }
}
