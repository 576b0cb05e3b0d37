using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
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

// The knobs built in-process, with the stand-in engine's frames.
[Collection("StoryRules")]
public class FirstStartRuleTests
{
    // The older knob, clicked past its end, steps back down and reports each step down as a
    // decrease. A mirrored wave setup follows its pack: the first pack is mirrored on the start
    // setups, a later one on the entry before it.
    [Fact]
    public void KnobStepsBackDownAndMirroredWaveSetupsFollowTheirPacks()
    {
        var knob = new GameObject("Knob");
        var waves = new GameObject("Waves");
        waves.SetActive(false);
        try
        {
            WaveControlButton button = knob.AddComponent<WaveControlButton>();
            button.maxPositions = 3;
            var steps = new List<string>();
            button.onPositionIncrease += p => steps.Add("+" + p);
            button.onPositionDecrease += p => steps.Add("-" + p);
            WaveControlButtonAlternative alternative = knob.AddComponent<WaveControlButtonAlternative>();
            InProcess.Set(alternative, "backgroundGlow", knob.AddComponent<Image>());

            for (int i = 0; i < 3; i++) waves.AddComponent<VectrosityWave>();
            var rays = new GameObject("Rays");
            rays.transform.SetParent(waves.transform, false);
            WaveSetupPack Pack(float height, bool mirrored, bool end)
            {
                var pack = new WaveSetupPack(new[] { new WaveSetup(height, 0, 0, 0), new WaveSetup(height, 0, 0, 0), new WaveSetup(height, 0, 0, 0) });
                pack.addMirroredWaveBehind = mirrored;
                pack.isEndPosition = end;
                return pack;
            }
            WaveControllerAlternative controller = waves.AddComponent<WaveControllerAlternative>();
            InProcess.Set(controller, "DEBUG_MODE", true);
            InProcess.Set(controller, "controlButton", alternative);
            InProcess.Set(controller, "lightrayContainer", rays.transform);
            InProcess.Set(controller, "waveSetups", new[] { Pack(0.1f, true, false), Pack(0.2f, false, false), Pack(0.4f, true, true) });
            waves.SetActive(true);
            InProcess.Frames(0.1f);

            for (int i = 0; i < 3; i++) button.OnPointerClick(null);
            Assert.Equal(new[] { "+1", "+2", "-1" }, steps);

            // Entries 0.1, 0.1 (mirrored on the start), 0.2, 0.4 and 0.6 (0.2 mirrored on 0.4):
            // seven eighths of the way lie halfway between the last two.
            controller.OnButtonChange(0.875f);
            Assert.Equal(0.5f, waves.GetComponent<VectrosityWave>().verticalStretchFactor, 4);
        }
        finally
        {
            Object.DestroyImmediate(waves);
            Object.DestroyImmediate(knob);
        }
    }
}
