/*
 * Plays layered background music loops in five groups, each keeping two looping AudioSources that
 * are crossfaded on a beat grid, and drives AudioMixer parameters and snapshots for heartbeat,
 * overlay, music volume and channel mixing. Start builds each group's sources with StartNewLoop,
 * which must run before ScheduleNewTrack because it creates the sources and sets the grid's origin
 * and interval. ScheduleNewTrack then starts the next clip on the idle source at a grid point and
 * fades the playing one out. Overlay tracks are also offset so they line up with the base track's
 * playback position. Channel mixing follows ChannelSwitchManager events, subscribed in Start and
 * removed in OnDestroy.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

namespace BriraTro
{
    public class Sound_BGLoopManager : WonderSingleton<Sound_BGLoopManager>
    {
        /// <summary>
        /// Two sources per group alternate: currentSource (0 or 1) marks the one playing, and the
        /// other is loaded with the next clip; ToggleSource flips them once a crossfade finishes.
        /// </summary>
        [System.Serializable]
        class LoopGroup
        {
            public string name;
            public AudioMixerGroup group;
            [HideInInspector]
            public AudioSource[] sources;
            /// <summary>
            /// DSP time origin of this group's beat grid, set by StartNewLoop; switch points fall
            /// at whole multiples of switchableInterval after it.
            /// </summary>
            [HideInInspector]
            public double startTimestamp;
            public int bpm;
            public int switchableOnBeat;
            /// <summary>
            /// Seconds between switch points, derived in StartNewLoop from bpm and
            /// switchableOnBeat; e.g. 120 bpm with switchableOnBeat 4 gives 60 / 120 * 4 = 2 s.
            /// </summary>
            [HideInInspector]
            public float switchableInterval;
            /// <summary>
            /// Playback position, in seconds, that the current clip must reach before a switch may
            /// happen; see the loop in ScheduleNewTrack.
            /// </summary>
            public float minRuntimeUntilSwitch;
            int currentSource;

            public AudioSource usedSource { get { return sources[currentSource]; } }
            public AudioSource unusedSource { get { return sources[1 - currentSource]; } }

            public void ToggleSource()
            {
                currentSource = 1 - currentSource;
            }
        }

        [SerializeField]
        LoopGroup baseSound;
        [SerializeField]
        LoopGroup additionalLoops;
        [SerializeField]
        LoopGroup heartBeat;
        [SerializeField]
        LoopGroup heartBeat_veins;
        [SerializeField]
        LoopGroup military;
        [SerializeField]
        AudioMixer mixer;
        [SerializeField]
        AudioMixerSnapshot[] mainChannelToMilitaryChannel;
        [SerializeField]
        AudioMixerSnapshot options;
        [SerializeField]
        AudioMixerSnapshot intro;

        Sound_MoodSwitcher switcher = new Sound_MoodSwitcher();
        Sound_HeartRateSwitcher heartSwitcher = new Sound_HeartRateSwitcher();
        /// <summary>
        /// A grid point closer than this many seconds is skipped in favour of a later one.
        /// </summary>
        float minimumScheduleTime = 0.1f;

        bool _atmoNeedsHeartbeat;
        bool _fadingHeart;

        /// <summary>
        /// Resets the grid origin to now and recomputes the interval; the first call creates one
        /// child GameObject named after the group with two looping sources routed to the group's
        /// mixer group, and later calls stop both sources and clear their clips.
        /// </summary>
        void StartNewLoop(LoopGroup group)
        {
            group.startTimestamp = AudioSettings.dspTime;
            group.switchableInterval = 60.0f / group.bpm * group.switchableOnBeat;

            if (group.sources == null || group.sources.Length == 0)
            {
                var continuousGo = new GameObject(group.name);
                continuousGo.transform.parent = transform;

                group.sources = new AudioSource[2];
                group.sources[0] = continuousGo.AddComponent<AudioSource>();
                group.sources[0].loop = true;
                group.sources[0].outputAudioMixerGroup = group.group;

                group.sources[1] = continuousGo.AddComponent<AudioSource>();
                group.sources[1].loop = true;
                group.sources[1].outputAudioMixerGroup = group.group;
            }
            else
            {
                foreach (var source in group.sources)
                {
                    source.Stop();
                    source.clip = null;
                }
            }
        }

        void StartNewOverlay(LoopGroup overlayGroup, SoundFileHolder overlay)
        {
            // A holder without a clip means no overlay: earlier fades are killed, both sources
            // fade to silence over 5 s and nothing is scheduled.
            if (overlay.clip == null)
            {
                overlayGroup.unusedSource.DOKill();
                overlayGroup.usedSource.DOKill();
                overlayGroup.usedSource.DOFade(0, 5);
                overlayGroup.unusedSource.DOFade(0, 5);
                return;
            }

            // The overlay should start where the base track will be when it comes in: the base
            // position plus the wait returned by ScheduleNewTrack, wrapped to the overlay length.
            // E.g. base at 10 s, wait 0.5 s, overlay 8 s long: 10.5 % 8 = 2.5 s.
            var scheduleTime = baseSound.usedSource.time;
            scheduleTime += ScheduleNewTrack(overlayGroup, overlay);
            scheduleTime = scheduleTime % overlay.clip.length;
            overlayGroup.unusedSource.time = scheduleTime;
        }

        /// <summary>
        /// Returns the seconds until the new clip starts. The wait begins as the time left to the
        /// next grid point: with a 2 s interval and 3.5 s since startTimestamp, 3.5 % 2 = 1.5, so
        /// 0.5 s.
        /// </summary>
        float ScheduleNewTrack(LoopGroup group, SoundFileHolder clip)
        {
            var dspTime = AudioSettings.dspTime;
            var timeToNextBeat = group.switchableInterval - ((float)(dspTime - group.startTimestamp) % group.switchableInterval);
            // Whole intervals are added while the wait is under minimumScheduleTime, or while the
            // current clip is playing and would not yet have reached minRuntimeUntilSwitch at that
            // point.
            while (timeToNextBeat < minimumScheduleTime ||
                (group.usedSource.isPlaying &&
                group.usedSource.time + timeToNextBeat < group.minRuntimeUntilSwitch))
            {
                timeToNextBeat += group.switchableInterval;
            }

            // The new clip starts silent on the idle source and fades to the holder's volume over
            // 4 s from its start; the old source fades out over the same 4 s and is scheduled to
            // stop when that fade ends, so the two overlap only during the crossfade.
            group.unusedSource.clip = clip.clip;
            group.unusedSource.volume = 0;
            group.unusedSource.PlayScheduled(dspTime + timeToNextBeat);

            // DOKill drops any earlier fade still pending on each source so it cannot override
            // this one.
            group.unusedSource.DOKill();
            group.unusedSource.DOFade(clip.volume, 4).SetDelay(timeToNextBeat);
            group.usedSource.SetScheduledEndTime(dspTime + timeToNextBeat + 4);
            group.usedSource.DOKill();
            // Roles are swapped only once the old source is silent, so usedSource keeps pointing
            // at the old clip until the crossfade ends.
            group.usedSource.DOFade(0, 4).SetDelay(timeToNextBeat).OnComplete(() => group.ToggleSource());

            return timeToNextBeat;
        }

        void Start()
        {
            // The heartbeat channel fades down to -80 dB over 5 s, and music volume is restored
            // from PlayerPrefs at once; a missing key counts as enabled, so 1 gives 0 dB.
            mixer.DOSetFloat("c1_heart_vol", -80, 5);
            mixer.DOSetFloat("Music_Volume", PlayerPrefs.GetInt("Music_Volume", 1) == 1 ? 0 : -80, 0);

            StartNewLoop(baseSound);
            StartNewLoop(heartBeat);
            StartNewLoop(military);
            StartNewLoop(additionalLoops);
            StartNewLoop(heartBeat_veins);

            // Four groups get a starting track on the grid; additionalLoops only has its sources
            // built above and plays once ScheduleOverlayTrack is called.
            ScheduleNewTrack(heartBeat, WonderSingleton<Sound_Loader>.I.GetSoundfile(HeartBeats.loop_heartbeat_01));
            ScheduleNewTrack(heartBeat_veins, WonderSingleton<Sound_Loader>.I.GetSoundfile(HeartBeats.loop_veins_01));
            ScheduleNewTrack(baseSound, WonderSingleton<Sound_Loader>.I.GetSoundfile(Atmo.loop_music_base));
            ScheduleNewTrack(military, WonderSingleton<Sound_Loader>.I.GetSoundfile(Atmo.loop_military_bg));

            ChannelSwitchManager.I.onSwitchingStateUpdated += SwitchBetweenChannels;
            ChannelSwitchManager.I.onSwitchingEnded += SwitchBetweenChannels;

            // Applies the current switch state right away so the mix is right before any event
            // fires.
            SwitchBetweenChannels(ChannelSwitchManager.I.currentSwitchState);
        }

        // Not named Reset: the editor sends Reset to a component when it is added or reset.
        public void ResetLoops()
        {
            // Unsubscribing first keeps Start from adding the event handlers a second time.
            OnDestroy();
            ChannelSwitchManager.I.Reset();
            Start();
        }

        void OnDestroy()
        {
            ChannelSwitchManager.I.onSwitchingStateUpdated -= SwitchBetweenChannels;
            ChannelSwitchManager.I.onSwitchingEnded -= SwitchBetweenChannels;
        }

        public void ScheduleBaseTrack(SoundFileHolder track)
        {
            ScheduleNewTrack(baseSound, track);
        }

        public void ScheduleOverlayTrack(SoundFileHolder track)
        {
            StartNewOverlay(additionalLoops, track);
        }

        public void ScheduleHeartbeat(SoundFileHolder track)
        {
            ScheduleNewTrack(heartBeat, track);
        }

        public void ScheduleVeins(SoundFileHolder track)
        {
            ScheduleNewTrack(heartBeat_veins, track);
        }

        /// <summary>
        /// volume runs 0..1 and maps linearly onto -80..0 dB, e.g. 0.5 gives -40 dB over 5 s; any
        /// value above 0 marks the heartbeat as needed by the atmosphere, which blocks the
        /// button-triggered fade.
        /// </summary>
        public void FadeHeartbeat(float volume)
        {
            _atmoNeedsHeartbeat = volume > 0;
            mixer.DOSetFloat("c1_heart_vol", Mathf.Lerp(-80, 0, volume), 5);
        }

        /// <summary>
        /// Ignored while the atmosphere already holds the heartbeat up or a button fade is still
        /// running; _fadingHeart is cleared only by the coroutine.
        /// </summary>
        public void FadeHeartbeatByButton()
        {
            if (_atmoNeedsHeartbeat)
            {
                return;
            }

            if (_fadingHeart)
            {
                return;
            }

            _fadingHeart = true;

            StartCoroutine(FadeHeartbeatByButtonCo());
        }

        IEnumerator FadeHeartbeatByButtonCo()
        {
            // DOComplete finishes any mixer tweens still running, such as a slow FadeHeartbeat, so
            // they jump to their end before this fade starts instead of competing with it.
            mixer.DOComplete();

            mixer.DOSetFloat("c1_heart_vol", Mathf.Lerp(-80, 0, 1), 0.1f);
            // After 11 s the heartbeat fades back to -80 dB over 2 s, unless FadeHeartbeat has
            // meanwhile made it needed, in which case its level is left alone.
            yield return new WaitForSeconds(11);

            if (_atmoNeedsHeartbeat)
            {
                _fadingHeart = false;
                yield break;
            }

            mixer.DOSetFloat("c1_heart_vol", Mathf.Lerp(-80, 0, 0), 2);
            _fadingHeart = false;
        }

        public void SwitchBetweenChannels(float alpha)
        {
            // Weights are alpha squared and its complement, matched by index to
            // mainChannelToMilitaryChannel; e.g. alpha 0.5 gives 0.25 and 0.75, blended over 2 s.
            var alphas = new float[] { alpha * alpha, 1 - alpha * alpha };
            mixer.TransitionToSnapshots(mainChannelToMilitaryChannel, alphas, 2);
        }

        public void FadeAtmoOverlay(bool enable)
        {
            mixer.DOSetFloat("c1_atmo_overlay_vol", enable ? 0 : -80, 2);
        }

        public void ToggleMusic(bool enable)
        {
            mixer.DOSetFloat("Music_Volume", enable ? 0 : -80, 2);
            PlayerPrefs.SetInt("Music_Volume", enable ? 1 : 0);
        }

        /// <summary>
        /// Reads the live mixer value, so during a 2 s fade-out it still reports enabled until the
        /// value reaches -80.
        /// </summary>
        public bool MusicEnabled()
        {
            float vol;
            mixer.GetFloat("Music_Volume", out vol);

            return vol > -80;
        }

        public void ToggleOptions(bool enable)
        {
            // Opening moves to the options snapshot in 0.5 s; closing restores the blend from the
            // current switch state.
            if (enable)
            {
                mixer.TransitionToSnapshots(new[] { options }, new float[] { 1 }, 0.5f);
            }
            else
            {
                SwitchBetweenChannels(ChannelSwitchManager.I.currentSwitchState);
            }
        }

        public void PlayIntro()
        {
            // A transition time of 0 applies the intro snapshot immediately.
            mixer.TransitionToSnapshots(new[] { intro }, new float[] { 1 }, 0);
        }

        public void FadeToMainLoop()
        {
            // alpha 1 gives weights 1 and 0: full weight on the first snapshot of
            // mainChannelToMilitaryChannel.
            SwitchBetweenChannels(1);
        }
    }
}
