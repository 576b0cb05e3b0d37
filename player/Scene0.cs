// Scene 0: the managers that live through the whole game (Game_Manager, watch, loading screen,
// sound, purchase, Facebook) and the event system.
using System;
using System.Collections.Generic;
using BriraTro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

static class Scene0
{
    public static void Build()
    {
        B.Root("Game_Manager").Add<Game_Manager>().Set("dontDestroyOnLoad", true);
        B.Root("WatchCommunicationManager").Add<WatchCommunicationManager>().Set("dontDestroyOnLoad", true);
        LoadingScreen();
        Sound();
        B.Root("IAPController").Add<IAPController>().Set("dontDestroyOnLoad", true);
        B.Root("FacebookController").Add<FacebookController>().Set("dontDestroyOnLoad", true);
        Scenes.EventSystem();
        B.Activate();
    }

    static void LoadingScreen()
    {
        GameObject root = B.Root("GUI_LoadingScreen");
        root.Stretch();
        root.Image(Color.black);
        GameObject indicatorGo = root.Child("LoadingIndicator", 300, 100);
        CanvasGroup group = indicatorGo.Group(0);
        indicatorGo.Label("LoadingText", "Loading_Text", 300, 60);
        var dots = new Image[3];
        for (int i = 0; i < dots.Length; i++) dots[i] = indicatorGo.Child("Dot" + (i + 1), 20, 20).Image();
        var indicator = indicatorGo.Add<GUI_LoadingIndicator>().Set("dots", dots);
        root.Add<GUI_LoadingScreen>().Set("dontDestroyOnLoad", true, "loadingIndicator", group, "indicator", indicator);
    }

    static void Sound()
    {
        GameObject sound = B.Root("Sound");
        var loader = sound.Add<Sound_Loader>().Set("dontDestroyOnLoad", true);
        foreach (var f in typeof(Sound_Loader).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
        {
            if (f.FieldType != typeof(SoundFileHolder)) continue;
            f.SetValue(loader, new SoundFileHolder { clip = B.Clip(f.Name, ClipLength(f.Name)), volume = 1f });
        }
        sound.Add<Sound_Manager>().Set("dontDestroyOnLoad", true, "fxGroup", Mixer.Group("SFX"));

        GameObject bg = B.Root("Sound_BGLoopManager");
        Type loopGroup = B.Nested(typeof(Sound_BGLoopManager), "LoopGroup");
        object Loop(string name, string group) => B.New(loopGroup, "name", name, "group", Mixer.Group(group), "bpm", 120, "switchableOnBeat", 4, "minRuntimeUntilSwitch", 0f);
        bg.Add<Sound_BGLoopManager>().Set(
            "dontDestroyOnLoad", true,
            "baseSound", Loop("Base", "Music"),
            "additionalLoops", Loop("MoodOverlay", "AtmoOverlay"),
            "heartBeat", Loop("HeartBeat", "Heart"),
            "heartBeat_veins", Loop("Veins", "Heart"),
            "military", Loop("Military", "Military"),
            "mixer", Mixer.Main,
            "mainChannelToMilitaryChannel", new[] { Mixer.Snapshot("MainChannel"), Mixer.Snapshot("MilitaryChannel") },
            "options", Mixer.Snapshot("Options"),
            "intro", Mixer.Snapshot("Intro"));
    }

    // Lengths of the silent stand-in clips: the typing sounds rise in length (MessageAnimation picks
    // the first longer than the text), loops and beds last a few seconds.
    static float ClipLength(string name)
    {
        switch (name)
        {
            case "fx_writing_01": return 0.6f;
            case "fx_writing_02": return 1.2f;
            case "fx_writing_03": return 2f;
            case "fx_writing_04": return 3f;
            case "fx_writing_05": return 4f;
        }
        if (name.StartsWith("loop_music") || name.StartsWith("loop_military") || name.StartsWith("bg_")) return 8f;
        if (name.StartsWith("loop_")) return 4f;
        return 1f;
    }
}

// The game's audio mixer asset: its groups, the exposed volumes each group passes through, and
// the snapshots.
static class Mixer
{
    public static readonly AudioMixer Main = new AudioMixer("Main");

    static readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();
    static readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();

    static readonly Dictionary<string, string[]> volumesByGroup = new Dictionary<string, string[]>
    {
        { "SFX", new[] { "Sound_Volume" } },
        { "Music", new[] { "Music_Volume" } },
        { "AtmoOverlay", new[] { "Music_Volume", "c1_atmo_overlay_vol" } },
        { "Heart", new[] { "Music_Volume", "c1_heart_vol" } },
        { "Military", new[] { "Music_Volume" } },
    };

    // Groups the snapshots silence: the military bed is heard only as far as the military channel's snapshot is mixed in.
    static readonly Dictionary<string, string> snapshotByGroup = new Dictionary<string, string> { { "Military", "MilitaryChannel" } };

    public static AudioMixerGroup Group(string name)
    {
        if (!groups.TryGetValue(name, out var g)) groups[name] = g = new AudioMixerGroup(Main, name);
        return g;
    }

    public static AudioMixerSnapshot Snapshot(string name)
    {
        if (!snapshots.TryGetValue(name, out var s)) snapshots[name] = s = new AudioMixerSnapshot(name);
        return s;
    }

    // Whether a source is heard: every exposed volume on its group's path is above silence (-80 dB) and its snapshot is mixed in.
    public static bool Audible(AudioSource source)
    {
        var group = source.outputAudioMixerGroup;
        if (group == null || !volumesByGroup.TryGetValue(group.name, out string[] volumes)) return true;
        if (snapshotByGroup.TryGetValue(group.name, out string snapshot) && group.audioMixer.SnapshotWeight(Snapshot(snapshot)) <= 0.01f) return false;
        foreach (string v in volumes)
        {
            group.audioMixer.GetFloat(v, out float db);
            if (db <= -79.9f) return false;
        }
        return true;
    }
}
