using System.Collections.Generic;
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

// Channel 2's parts built in-process, with the stand-in engine's frames.
[Collection("StoryRules")]
public class Channel2RuleTests
{
    // Job 13: the text overlay shown again while it still fades out stays shown.
    [Fact]
    public void OverlayShownAgainWhileFadingOutStaysShown()
    {
        var go = new GameObject("MilitaryChannelFader");
        go.SetActive(false);
        try
        {
            CanvasGroup group = go.AddComponent<CanvasGroup>();
            MilitaryChannelFader fader = go.AddComponent<MilitaryChannelFader>();
            InProcess.Set(fader, "channelOverlay", go.AddComponent<Image>());
            go.SetActive(true);
            InProcess.Frames(0.1f);
            fader.FadeIn();
            InProcess.Frames(0.6f);
            fader.FadeOut();
            InProcess.Frames(0.3f);
            fader.FadeIn();
            InProcess.Frames(1.5f);

            Assert.True(fader.IsActive());
            Assert.Equal(1f, group.alpha);
            Assert.True(group.blocksRaycasts);
        }
        finally
        {
            Object.DestroyImmediate(go);
        }
    }

    // Job 14: Hanna's button takes no clicks once the landmark she moved to appears.
    [Fact]
    public void HannaTakesNoClicksOnceHerLandmarkAppears()
    {
        var hanna = new GameObject("Hanna", typeof(RectTransform));
        var beacon = new GameObject("beacon");
        beacon.SetActive(false);
        try
        {
            var child = new GameObject("HannaButton");
            child.transform.SetParent(hanna.transform, false);
            Button button = child.AddComponent<Button>();
            Hanna mover = hanna.AddComponent<Hanna>();
            Landmark landmark = beacon.AddComponent<Landmark>();
            InProcess.Set(landmark, "group", beacon.AddComponent<CanvasGroup>());

            mover.MoveHanna(landmark, Vector2.zero);
            landmark.FadeIn();

            Assert.False(button.interactable);
        }
        finally
        {
            Object.DestroyImmediate(beacon);
            Object.DestroyImmediate(hanna);
        }
    }

    // Job 14's angle helpers: the side of a hexagon is its radius.
    [Fact]
    public void ChordOfASixthOfACircleIsItsRadius()
    {
        Assert.Equal(2f, Ralrenix.CircleCalculation.CircularSegment(2f, 6), 4);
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
            InProcess.Set(controller, "scroller", scroller);
            InProcess.Set(controller, "messagePrefab", message);
            InProcess.Set(controller, "spacingPrefab", spacing);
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
            InProcess.Set(info, "leftMessage", Child(go, "Left", 450, 200).AddComponent<Text>());
            InProcess.Set(info, "rightMessage", Child(go, "Right", 450, 200).AddComponent<Text>());
            InProcess.Set(info, "dots", dots);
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
