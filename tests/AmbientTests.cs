using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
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
        string output = PlayerRun.Run(data, PlayerRun.FirstStart + "screen\nclick Run to the river\nwait 10\nclick HeartMonitor\nwait 2\nscreen\n");
        var screens = PlayerRun.Screens(output);

        Assert.Contains("loop_music_calm", screens[0]);
        Assert.DoesNotContain("loop_heartbeat", screens[0]);
        Assert.DoesNotContain("loop_military_bg", screens[0]);

        Assert.Contains("loop_music_fear", screens[1]);
        Assert.DoesNotContain("loop_music_calm", screens[1]);
        Assert.Contains("loop_heartbeat_02", screens[1]);
        Assert.Contains("analytics: Touched Heart Rate Monitor", output);
        int bpm = int.Parse(Regex.Match(screens[1], @"(\d+) BPM").Groups[1].Value);
        Assert.InRange(bpm, 100, 120);
    }

    // A tap while a value shows is ignored: the value stays.
    [Fact]
    public void HeartMonitorTapWhileAValueShowsKeepsIt()
    {
        var go = new GameObject("HeartMonitor");
        go.SetActive(false);
        try
        {
            HeartMonitor_Pulse pulse = go.AddComponent<HeartMonitor_Pulse>();
            Text bpm = go.AddComponent<Text>();
            bpm.text = "64 BPM";
            typeof(HeartMonitor_Pulse).GetField("bpmText", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(pulse, bpm);

            pulse.Click_FadeInHeartbeat();

            Assert.Equal("64 BPM", bpm.text);
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(go);
        }
    }

    class MoodRecorder : I_MoodEffect
    {
        public readonly List<MoodHandler.Mood> moods = new List<MoodHandler.Mood>();
        public void SetMood(MoodHandler.Mood mood) { moods.Add(mood); }
    }

    [Fact]
    public void AmbientsSetMoodAndHeartRateAndReportOtherKeywords()
    {
        var recorder = new MoodRecorder();
        MoodManager.I.AddMoodEffect(recorder);
        TextWriter stderr = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try
        {
            var ambients = new Game_Ambients();
            ambients.Resolve("mood/fear", null, 0);
            ambients.Resolve("heartrate/veryhigh", null, 0);
            Assert.Equal(new[] { MoodHandler.Mood.fear }, recorder.moods);
            Assert.Equal(HeartMonitorManager.HeartRate.VeryHigh, HeartMonitorManager.I.currentHeartrate);

            ambients.Resolve("weather/rain", null, 0);
            ambients.Resolve("mood/angry", null, 0);
            ambients.Resolve("heartrate", null, 0);
            ambients.Resolve("mood/9", null, 0);
            ambients.Resolve("heartrate/12", null, 0);
            Assert.Equal(new[] { MoodHandler.Mood.fear }, recorder.moods);
            Assert.Equal(HeartMonitorManager.HeartRate.VeryHigh, HeartMonitorManager.I.currentHeartrate);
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
}
