using System.Text;
using Xunit;

public class StoryEndTests
{
    // Jobs 15 and 19 (quick mode skips the downtime; it is off again for the last choice): treason
    // "yes" unlocks mc_5 (military_base); node `end` shows the end message; the story-end key mc_10
    // waits its downtime across a quit, then read at safezone adds the restart button and opens the
    // rate dialog; the restart clears the save and the key states the later start loaded from it
    // (no landmark on the new map, nothing thrown), then runs the first start again.
    [Fact]
    public void EndRestartAndFirstStartAgain()
    {
        const string QuickMode = "click OptionsButton\nwait 2\nclick Quick mode\nwait 1\nkey Escape\nwait 2\n";
        string data = PlayerRun.NewDataFolder();
        var s = PlayerRun.Screens(PlayerRun.Run(data, PlayerRun.FirstStart + QuickMode +
            "click Hide in the cellar\nwait 7\nclick Go through the park\nwait 16\nswipe -500 0\nwait 2\nclick TreasonYes\nwait 3\nscreen\n" +
            "key Escape\nwait 22\n" + QuickMode + "click Wait here for help\nwait 8\nscreen\nquit\n"));
        var log = new StringBuilder();
        s.AddRange(PlayerRun.Screens(PlayerRun.Run(data, "wait 30\nclick ChannelButton\nwait 3\nclick safezone\nwait 10\nscreen\n" +
            "click Restart the story\nwait 22\nscreen\nclick Knob\nwait 30\nclick Accept connection\nwait 12\nscreen\n" +
            "click ChannelButton\nwait 3\nscreen\nquit\n", log: log)));

        Assert.Contains("[military_base] <pulse>", s[0]);
        Assert.DoesNotContain("[TreasonYes]", s[0]);
        Assert.Contains("Connection closed.", s[1], System.StringComparison.OrdinalIgnoreCase);
        Assert.Contains("SAFE ZONE: we found the civilian. She is safe.", s[2]);
        Assert.Contains("[DecisionButton(Clone)] Restart the story", s[2]);
        Assert.Contains("dialog: Rate this app", s[2]);
        Assert.Contains("[Knob]", s[3]);
        Assert.Contains("[DecisionButton(Clone)] Hide in the cellar.", s[4]);
        Assert.DoesNotContain("<chosen>", s[4]);
        Assert.Contains("No messages yet.", s[5]);
        Assert.DoesNotContain("[safezone]", s[5]);
        Assert.DoesNotContain("Exception", log.ToString());
    }
}
