/*
 * Holds each game sound as an Inspector-assigned SoundFileHolder and hands them out by enum value.
 * The sounds fall into five groups, each with its own enum and its own GetSoundfile overload, so
 * the static type of the argument picks the overload: MessageAnimation casts an int to Beeps and
 * so reaches the Beeps lookup. Each overload is a plain switch from enum member to field. Nothing
 * is loaded, cached or changed at run time, so a lookup returns exactly what was assigned to that
 * field in the scene or prefab.
 */
using UnityEngine;

namespace BriraTro
{
    public class Sound_Loader : WonderSingleton<Sound_Loader>
    {
        /// <summary>
        /// Header only labels the Inspector. The fields under it are private but serialized, so
        /// they are set in the Inspector and read through the IntroSounds overload, whose cases
        /// follow the same order.
        /// </summary>
        [Header("Intro")]
        [SerializeField] private SoundFileHolder bg_StartSounds;
        [SerializeField] private SoundFileHolder loop_waves_level_00;
        [SerializeField] private SoundFileHolder loop_waves_level_01;
        [SerializeField] private SoundFileHolder loop_waves_level_02;
        [SerializeField] private SoundFileHolder loop_waves_level_03;
        [SerializeField] private SoundFileHolder loop_waves_level_04;
        [SerializeField] private SoundFileHolder loop_waves_level_05;
        [SerializeField] private SoundFileHolder loop_waves_level_06;
        [SerializeField] private SoundFileHolder loop_waves_level_07;
        [SerializeField] private SoundFileHolder loop_waves_level_08;
        [SerializeField] private SoundFileHolder fx_turnKnob_end;
        [SerializeField] private SoundFileHolder loop_bg_knob;
        [SerializeField] private SoundFileHolder fx_fadeInKnob;
        [SerializeField] private SoundFileHolder fx_turnKnob_01;
        [SerializeField] private SoundFileHolder fx_turnKnob_02;
        [SerializeField] private SoundFileHolder fx_turnKnob_03;
        [SerializeField] private SoundFileHolder fx_turnKnob_04;
        [SerializeField] private SoundFileHolder fx_turnKnob_05;
        [SerializeField] private SoundFileHolder fx_turnKnob_06;
        [SerializeField] private SoundFileHolder fx_turnKnob_07;
        [SerializeField] private SoundFileHolder fx_turnKnob_08;
        [SerializeField] private SoundFileHolder loop_bg_moduleLoading;
        [SerializeField] private SoundFileHolder loop_loadingSound;
        [SerializeField] private SoundFileHolder loop_checkSystem_loadingscreen;

        /// <summary>
        /// fx_writing_01 to fx_writing_05 are the typing sounds MessageAnimation chooses from. It
        /// tests the Beeps values 0 to 3 in order and takes the first whose clip is longer than the
        /// reveal time, otherwise fx_writing_05. Reordering the Beeps enum or changing these clip
        /// lengths therefore changes which sound a message gets.
        /// </summary>
        [Header("Beeps")]
        [SerializeField] private SoundFileHolder fx_writing_01;
        [SerializeField] private SoundFileHolder fx_writing_02;
        [SerializeField] private SoundFileHolder fx_writing_03;
        [SerializeField] private SoundFileHolder fx_writing_04;
        [SerializeField] private SoundFileHolder fx_writing_05;
        [SerializeField] private SoundFileHolder fx_decisionIn;
        [SerializeField] private SoundFileHolder fx_chosen;
        [SerializeField] private SoundFileHolder fx_preferences;
        [SerializeField] private SoundFileHolder fx_voiceModuleInitialize;
        [SerializeField] private SoundFileHolder fx_settingsMenu;
        [SerializeField] private SoundFileHolder fx_settingsToggleOn;
        [SerializeField] private SoundFileHolder fx_settingsToggleOff;

        /// <summary>
        /// Looped heartbeat, vein and flatline sounds, returned by the HeartBeats overload.
        /// </summary>
        [Header("HeartBeats")] 
        [SerializeField] private SoundFileHolder loop_heartbeat_01;
        [SerializeField] private SoundFileHolder loop_heartbeat_02;
        [SerializeField] private SoundFileHolder loop_heartbeat_03;
        [SerializeField] private SoundFileHolder loop_heartbeat_04;
        [SerializeField] private SoundFileHolder loop_veins_01;
        [SerializeField] private SoundFileHolder loop_veins_02;
        [SerializeField] private SoundFileHolder loop_veins_03;
        [SerializeField] private SoundFileHolder loop_flatline;
        
        /// <summary>
        /// Music and background loops, returned by the Atmo overload; loop_military_bg belongs to
        /// this group, not to ChannelSwitch.
        /// </summary>
        [Header("Atmo")]
        [SerializeField] private SoundFileHolder loop_music_base;
        [SerializeField] private SoundFileHolder loop_music_joy;
        [SerializeField] private SoundFileHolder loop_music_calm;
        [SerializeField] private SoundFileHolder loop_music_fear;
        [SerializeField] private SoundFileHolder loop_music_sadness;
        [SerializeField] private SoundFileHolder loop_music_action;
        [SerializeField] private SoundFileHolder loop_military_bg;
        
        /// <summary>
        /// Field names here start in lower case while the ChannelSwitch members start in upper
        /// case; the switch in that overload pairs them explicitly.
        /// </summary>
        [Header("ChannelSwitch")]
        [SerializeField] private SoundFileHolder toMilitary;
        [SerializeField] private SoundFileHolder toMain;
        [SerializeField] private SoundFileHolder newMessages;

        /// <summary>
        /// Maps an IntroSounds value to its field. A value with no case, such as a new IntroSounds
        /// member without a matching case or an int cast to IntroSounds that names no member,
        /// reaches default.
        /// </summary>
        public SoundFileHolder GetSoundfile(IntroSounds sound)
        {
            switch (sound)
            {
                // The enum member is bg_startSounds with a lower-case s while the field is
                // bg_StartSounds; only the case pairing matters, not the spelling.
                case IntroSounds.bg_startSounds:
                    return bg_StartSounds;
                case IntroSounds.loop_waves_level_00:
                    return loop_waves_level_00;
                case IntroSounds.loop_waves_level_01:
                    return loop_waves_level_01;
                case IntroSounds.loop_waves_level_02:
                    return loop_waves_level_02;
                case IntroSounds.loop_waves_level_03:
                    return loop_waves_level_03;
                case IntroSounds.loop_waves_level_04:
                    return loop_waves_level_04;
                case IntroSounds.loop_waves_level_05:
                    return loop_waves_level_05;
                case IntroSounds.loop_waves_level_06:
                    return loop_waves_level_06;
                case IntroSounds.loop_waves_level_07:
                    return loop_waves_level_07;
                case IntroSounds.loop_waves_level_08:
                    return loop_waves_level_08;
                case IntroSounds.fx_turnKnob_end:
                    return fx_turnKnob_end;
                case IntroSounds.loop_bg_knob:
                    return loop_bg_knob;
                case IntroSounds.fx_fadeInKnob:
                    return fx_fadeInKnob;
                case IntroSounds.fx_turnKnob_01:
                    return fx_turnKnob_01;
                case IntroSounds.fx_turnKnob_02:
                    return fx_turnKnob_02;
                case IntroSounds.fx_turnKnob_03:
                    return fx_turnKnob_03;
                case IntroSounds.fx_turnKnob_04:
                    return fx_turnKnob_04;
                case IntroSounds.fx_turnKnob_05:
                    return fx_turnKnob_05;
                case IntroSounds.fx_turnKnob_06:
                    return fx_turnKnob_06;
                case IntroSounds.fx_turnKnob_07:
                    return fx_turnKnob_07;
                case IntroSounds.fx_turnKnob_08:
                    return fx_turnKnob_08;
                case IntroSounds.loop_bg_moduleLoading:
                    return loop_bg_moduleLoading;
                case IntroSounds.loop_loadingSound:
                    return loop_loadingSound;
                case IntroSounds.loop_checkSystem_loadingscreen:
                    return loop_checkSystem_loadingscreen;
                // Unmapped values log their name and return null, so a caller that reads .clip
                // straight off the result, as MessageAnimation does, throws a
                // NullReferenceException; nothing in this class throws itself.
                default:
                    Debug.LogError("NO CASE DEFINED FOR:  " + sound.ToString());
                    return null;
            }
        }

        /// <summary>
        /// This is the lookup MessageAnimation reaches by casting 0 to 3 to Beeps, so whichever
        /// members those numbers name must have cases here, or the default path returns null.
        /// </summary>
        public SoundFileHolder GetSoundfile(Beeps sound)
        {
            switch (sound)
            {
                case Beeps.fx_writing_01:
                    return fx_writing_01;
                case Beeps.fx_writing_02:
                    return fx_writing_02;
                case Beeps.fx_writing_03:
                    return fx_writing_03;
                case Beeps.fx_writing_04:
                    return fx_writing_04;
                case Beeps.fx_writing_05:
                    return fx_writing_05;
                case Beeps.fx_decisionIn:
                    return fx_decisionIn;
                case Beeps.fx_chosen:
                    return fx_chosen;
                case Beeps.fx_preferences:
                    return fx_preferences;
                case Beeps.fx_voiceModuleInitialize:
                    return fx_voiceModuleInitialize;
                case Beeps.fx_settingsMenu:
                    return fx_settingsMenu;
                case Beeps.fx_settingsToggleOn:
                    return fx_settingsToggleOn;
                case Beeps.fx_settingsToggleOff:
                    return fx_settingsToggleOff;
                // For an int cast to Beeps that names no member, ToString gives the bare number,
                // so the log shows a digit rather than a name.
                default:
                    Debug.LogError("NO CASE DEFINED FOR:  " + sound.ToString());
                    return null;
            }
        }

        /// <summary>
        /// HeartBeats lookup over the eight heartbeat, vein and flatline fields, with the same
        /// log-and-null fallback as the other overloads.
        /// </summary>
        public SoundFileHolder GetSoundfile(HeartBeats sound)
        {
            switch (sound)
            {
                case HeartBeats.loop_heartbeat_01:
                    return loop_heartbeat_01;
                case HeartBeats.loop_heartbeat_02:
                    return loop_heartbeat_02;
                case HeartBeats.loop_heartbeat_03:
                    return loop_heartbeat_03;
                case HeartBeats.loop_heartbeat_04:
                    return loop_heartbeat_04;
                case HeartBeats.loop_veins_01:
                    return loop_veins_01;
                case HeartBeats.loop_veins_02:
                    return loop_veins_02;
                case HeartBeats.loop_veins_03:
                    return loop_veins_03;
                case HeartBeats.loop_flatline:
                    return loop_flatline;
                default:
                    Debug.LogError("NO CASE DEFINED FOR:  " + sound.ToString());
                    return null;
            }
        }
        
        /// <summary>
        /// Atmo lookup for the music and background loops.
        /// </summary>
        public SoundFileHolder GetSoundfile(Atmo sound)
        {
            switch (sound)
            {
                case Atmo.loop_music_base:
                    return loop_music_base;
                case Atmo.loop_music_joy:
                    return loop_music_joy;
                case Atmo.loop_music_calm:
                    return loop_music_calm;
                case Atmo.loop_music_fear:
                    return loop_music_fear;
                case Atmo.loop_music_sadness:
                    return loop_music_sadness;
                case Atmo.loop_music_action:
                    return loop_music_action;
                case Atmo.loop_military_bg:
                    return loop_military_bg;
                default:
                    Debug.LogError("NO CASE DEFINED FOR:  " + sound.ToString());
                    return null;
            }
        }

        /// <summary>
        /// ChannelSwitch lookup, pairing ToMilitary, ToMain and NewMessages with toMilitary, toMain
        /// and newMessages.
        /// </summary>
        public SoundFileHolder GetSoundfile(ChannelSwitch sound)
        {
            switch (sound)
            {
                case ChannelSwitch.ToMilitary:
                    return toMilitary;
                case ChannelSwitch.ToMain:
                    return toMain;
                case ChannelSwitch.NewMessages:
                    return newMessages;
                default:
                    Debug.LogError("NO CASE DEFINED FOR:  " + sound.ToString());
                    return null;
            }
        }
    }
}
