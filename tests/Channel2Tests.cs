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
}
