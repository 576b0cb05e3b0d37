using Xunit;

public class FirstStartTests
{
    [Fact]
    public void IntroKnobAndAcceptLeadToTheFirstDecision()
    {
        string data = PlayerRun.NewDataFolder();
        string output = PlayerRun.Run(data, "wait 19\nclick Knob\nwait 30\nscreen\nclick Accept connection\nwait 15\nscreen\n");
        var screens = PlayerRun.Screens(output);

        Assert.Contains("Hello? Can anyone hear me? This is Hanna.", screens[0]);
        Assert.Contains("[AcceptButton]", screens[0]);
        Assert.Contains("Please help me. What should I do?", screens[1]);
        Assert.Contains("[DecisionButton(Clone)] Hide in the cellar.", screens[1]);
        Assert.Contains("[DecisionButton(Clone)] Run to the river.", screens[1]);
    }
}
