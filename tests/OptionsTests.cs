/*
 * Changes the music, sound and language options in one run of the player, then starts the player
 * again on the same data folder to check that the options were kept.
 */
using Xunit;

public class OptionsTests
{
    [Fact]
    public void MusicToggleAndLanguageShowAndSurviveANewStart()
    {
        string data = PlayerRun.NewDataFolder();
        string first = PlayerRun.Run(data, PlayerRun.FirstStart +
            "click OptionsButton\nwait 2\ndrag DEBUG Sound 300 0\nwait 1\nclick Music\nwait 3\nclick Language\nwait 1\nclick Deutsch\nwait 2\nscreen\nkey Escape\nwait 2\nscreen\nquit\n");
        var screens = PlayerRun.Screens(first);

        Assert.Contains("Musik <off>", screens[0]);
        // A drag on the sound toggle that leaves it keeps it on.
        Assert.Contains("Geräusche <on>", screens[0]);
        Assert.Contains("Versteck dich im Keller.", screens[0]);
        // With music off, the base music loop must not show on the screen.
        Assert.DoesNotContain("loop_music_base", screens[0]);
        Assert.DoesNotContain("Optionen", screens[1]);

        // The second run skips FirstStart and resumes from the save in the same data folder.
        string second = PlayerRun.Run(data, "wait 25\nclick OptionsButton\nwait 3\nscreen\nquit\n");
        string again = PlayerRun.Screens(second)[0];

        Assert.Contains("Optionen", again);
        Assert.Contains("Musik <off>", again);
        // The story text in German shows that the language choice was kept too.
        Assert.Contains("Bitte hilf mir. Was soll ich tun?", again);
    }
}
