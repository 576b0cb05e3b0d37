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
