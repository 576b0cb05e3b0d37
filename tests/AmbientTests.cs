using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BriraTro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AmbientTests
{
    // "Run to the river." carries mood/fear (line 1) and heartrate/increased (line 2).
    [Fact]
    public void MoodAndHeartRateOfAChoiceChangeTheSoundsAndTheMonitor()
    {
        string data = PlayerRun.NewDataFolder();
        // screens[0] is printed right after the first start, before any choice; screens[1] comes
        // after the choice, 10 seconds, a tap on the monitor and 2 more seconds.
        string output = PlayerRun.Run(data, PlayerRun.FirstStart + "screen\nclick Run to the river\nwait 10\nclick HeartMonitor\nwait 2\nscreen\n");
        var screens = PlayerRun.Screens(output);

        Assert.Contains("loop_music_calm", screens[0]);
        Assert.DoesNotContain("loop_heartbeat", screens[0]);
        Assert.DoesNotContain("loop_military_bg", screens[0]);

        Assert.Contains("loop_music_fear", screens[1]);
        Assert.DoesNotContain("loop_music_calm", screens[1]);
        Assert.Contains("loop_heartbeat_02", screens[1]);
        Assert.Contains("analytics: Touched Heart Rate Monitor", output);
        // The first "N BPM" on the second screen gives the shown rate; Assert.InRange accepts both
        // bounds.
        int bpm = int.Parse(Regex.Match(screens[1], @"(\d+) BPM").Groups[1].Value);
        Assert.InRange(bpm, 100, 120);
    }
}

// The heart monitor, the ambients, sound, sky and parallax components built in-process, with the
// stand-in engine's frames.
[Collection("StoryRules")]
public class AmbientRuleTests
{
    // A tap while a value shows is ignored: the value stays.
    [Fact]
    public void HeartMonitorTapWhileAValueShowsKeepsIt()
    {
        var go = new GameObject("HeartMonitor");
        // The object is never activated; the test calls the click handler directly on the inactive
        // component.
        go.SetActive(false);
        try
        {
            HeartMonitor_Pulse pulse = go.AddComponent<HeartMonitor_Pulse>();
            Text bpm = go.AddComponent<Text>();
            bpm.text = "64 BPM";
            // bpmText is a private field, set by reflection as a scene would set it.
            InProcess.Set(pulse, "bpmText", bpm);

            pulse.Click_FadeInHeartbeat();

            Assert.Equal("64 BPM", bpm.text);
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(go);
        }
    }

    /// <summary>
    /// Keeps every mood handed to it, in order, so the test sees which Resolve calls reached the
    /// mood effects.
    /// </summary>
    class MoodRecorder : I_MoodEffect
    {
        public readonly List<MoodHandler.Mood> moods = new List<MoodHandler.Mood>();
        public void SetMood(MoodHandler.Mood mood) { moods.Add(mood); }
    }

    [Fact]
    public void AmbientsSetMoodAndHeartRateAndReportOtherKeywords()
    {
        var recorder = new MoodRecorder();
        // The recorder is registered on a shared singleton, so it must be removed in finally or
        // later tests would keep feeding it.
        MoodManager.I.AddMoodEffect(recorder);
        TextWriter stderr = Console.Error;
        var log = new StringWriter();
        // Keywords that Resolve does not apply are reported on standard error; the real writer is
        // restored in finally.
        Console.SetError(log);
        try
        {
            var ambients = new Game_Ambients();
            ambients.Resolve("mood/fear", null, 0);
            ambients.Resolve("heartrate/veryhigh", null, 0);
            Assert.Equal(new[] { MoodHandler.Mood.fear }, recorder.moods);
            Assert.Equal(HeartMonitorManager.HeartRate.VeryHigh, HeartMonitorManager.I.currentHeartrate);

            // An unknown category, an unknown mood name, a bare category and two numeric values:
            // none of these may change the mood or the heart rate.
            ambients.Resolve("weather/rain", null, 0);
            ambients.Resolve("mood/angry", null, 0);
            ambients.Resolve("heartrate", null, 0);
            ambients.Resolve("mood/9", null, 0);
            ambients.Resolve("heartrate/12", null, 0);
            Assert.Equal(new[] { MoodHandler.Mood.fear }, recorder.moods);
            Assert.Equal(HeartMonitorManager.HeartRate.VeryHigh, HeartMonitorManager.I.currentHeartrate);
            // The bare "heartrate" is not looked for in the log.
            string reported = log.ToString();
            Assert.Contains("weather/rain", reported);
            Assert.Contains("mood/angry", reported);
            Assert.Contains("mood/9", reported);
            Assert.Contains("heartrate/12", reported);
        }
        finally
        {
            Console.SetError(stderr);
            MoodManager.I.RemoveMoodEffect(recorder);
        }
    }

    // A one-shot that ends frees only its own source, so a second play of the same sound plays on;
    // a source that bypassed the effects goes back to its own pool, and effect sounds keep the
    // effects group.
    [Fact]
    public void OneShotsFreeOnlyTheirOwnSourceIntoTheirOwnPool()
    {
        var go = new GameObject("Sound");
        go.SetActive(false);
        try
        {
            Sound_Loader loader = go.AddComponent<Sound_Loader>();
            foreach (string name in new[] { "fx_writing_01", "fx_settingsToggleOn" })
                InProcess.Set(loader, name, new SoundFileHolder { clip = AudioClip.Create(name, 44100, 1, 44100, false) });
            var fxGroup = new UnityEngine.Audio.AudioMixerGroup(new UnityEngine.Audio.AudioMixer("Main"), "SFX");
            InProcess.Set(go.AddComponent<Sound_Manager>(), "fxGroup", fxGroup);
            // Activated only after all fields are set, so the components start with the clips and
            // the group in place.
            go.SetActive(true);

            Sound_Manager.I.PlaySound(Beeps.fx_settingsToggleOn, true);
            // The toggle sound started at 0 s has ended by about 1.2 s; the writing sounds then
            // start at about 1.2 s and 1.7 s, so both are playing here.
            InProcess.Frames(1.2f);
            Sound_Manager.I.PlaySound(Beeps.fx_writing_01);
            InProcess.Frames(0.5f);
            Sound_Manager.I.PlaySound(Beeps.fx_writing_01);
            AudioSource[] playing = go.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying).ToArray();
            Assert.Equal(2, playing.Length);
            Assert.All(playing, s => Assert.Same(fxGroup, s.outputAudioMixerGroup));

            // At about 2.4 s the first writing sound, which ended at about 2.2 s, has stopped,
            // while the second runs until about 2.7 s.
            InProcess.Frames(0.7f);
            Assert.Single(go.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying));
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(go);
        }
    }

    // A mood with no gradient of its own fades to white once the shared delays are used up; an
    // override after that fade has ended is undone by ResetMood.
    [Fact]
    public void SkyFadesToWhiteForAMoodWithoutGradientAndResetUndoesAnOverride()
    {
        var sky = new GameObject("Sky", typeof(RectTransform));
        sky.SetActive(false);
        try
        {
            var top = new GameObject("Top");
            top.transform.SetParent(sky.transform, false);
            Image image = top.AddComponent<Image>();
            SkyboxGradient gradient = sky.AddComponent<SkyboxGradient>();
            InProcess.Set(gradient, "moodImgTop", image);
            // With no shared delays, a mood change takes effect at once.
            InProcess.Set(gradient, "delaysForMoodsFromBeginning", new SkyboxGradient.SharedDelay[0]);
            // Only Mood.none has a gradient, with a black top and no delay; fear has none of its
            // own.
            InProcess.Set(gradient, "gradientByMood", new[] { new SkyboxGradient.GradientByMood
            {
                mood = MoodHandler.Mood.none,
                gradient = new SkyboxGradient.Gradient { topColor = Color.black, delays = SkyboxGradient.SharedDelay.NoDelay },
            } });
            sky.SetActive(true);
            InProcess.Frames(2.5f);
            Assert.Equal(Color.black, image.color);

            gradient.SetMood(MoodHandler.Mood.fear);
            InProcess.Frames(2.5f);
            Assert.Equal(Color.white, image.color);

            gradient.OverrideMood(MoodHandler.Mood.none);
            // The override shows immediately, without a frame in between.
            Assert.Equal(Color.black, image.color);
            gradient.ResetMood();
            InProcess.Frames(0.1f);
            Assert.Equal(Color.white, image.color);
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(sky);
        }
    }

    // A layer that is no UI element keeps its place under a moved parent while the phone lies still.
    [Fact]
    public void ParallaxLayerUnderAMovedParentKeepsItsPlace()
    {
        var root = new GameObject("Parallax");
        root.SetActive(false);
        try
        {
            root.AddComponent<Ralrenix.ParallaxManager>();
            var parent = new GameObject("Layers");
            parent.transform.SetParent(root.transform, false);
            // The parent's offset of (100, 50) must not leak into the layer's local position.
            parent.transform.localPosition = new Vector3(100f, 50f, 0f);
            var layer = new GameObject("Fields");
            layer.transform.SetParent(parent.transform, false);
            layer.transform.localPosition = new Vector3(10f, 20f, 0f);
            layer.AddComponent<Ralrenix.Parallax>();
            root.SetActive(true);
            InProcess.Frames(0.5f);

            Assert.Equal(new Vector3(10f, 20f, 0f), layer.transform.localPosition);
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(root);
        }
    }
}
