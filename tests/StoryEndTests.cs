using Xunit;

public class StoryEndTests
{
    // Jobs 15 and 19 (quick mode skips the downtime and the story-end key's wait): treason "yes"
    // unlocks mc_5 (military_base); node `end` shows the end message; the story-end key mc_10 read
    // at safezone adds the restart button and opens the rate dialog; the restart clears the save
    // and runs the first start again up to the first decision.
    [Fact]
    public void EndRestartAndFirstStartAgain()
    {
        string data = PlayerRun.NewDataFolder();
        var s = PlayerRun.Screens(PlayerRun.Run(data, PlayerRun.FirstStart +
            "click OptionsButton\nwait 2\nclick Quick mode\nwait 1\nkey Escape\nwait 2\n" +
            "click Hide in the cellar\nwait 7\nclick Go through the park\nwait 16\nswipe -500 0\nwait 2\nclick TreasonYes\nwait 3\nscreen\n" +
            "key Escape\nwait 22\nclick Wait here for help\nwait 8\nscreen\nclick ChannelButton\nwait 3\nclick safezone\nwait 10\nscreen\n" +
            "click Restart the story\nwait 22\nscreen\nclick Knob\nwait 30\nclick Accept connection\nwait 12\nscreen\nquit\n"));

        Assert.Contains("[military_base] <pulse>", s[0]);
        Assert.DoesNotContain("[TreasonYes]", s[0]);
        Assert.Contains("Connection closed.", s[1], System.StringComparison.OrdinalIgnoreCase);
        Assert.Contains("SAFE ZONE: we found the civilian. She is safe.", s[2]);
        Assert.Contains("[DecisionButton(Clone)] Restart the story", s[2]);
        Assert.Contains("dialog: Rate this app", s[2]);
        Assert.Contains("[Knob]", s[3]);
        Assert.Contains("[DecisionButton(Clone)] Hide in the cellar.", s[4]);
        Assert.DoesNotContain("<chosen>", s[4]);
    }
}
