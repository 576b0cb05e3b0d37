/*
 * Plays game audio from pools of reusable AudioSources. The public PlaySound and StopSound
 * overloads look up a SoundFileHolder for an enum value through the Sound_Loader, then pass it to
 * the private play and stop paths. One-shots come from two free lists, one routed through fxGroup
 * and one with no mixer group, and stay in usedOneshotSources until their clip length has passed
 * or they are stopped. Loops come from their own free list and are tracked per holder, and
 * optionally under a string ID. Sound on or off is stored in PlayerPrefs and applied as a mixer
 * volume of 0 or -80 dB.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Audio;
using DG.Tweening;

namespace BriraTro
{


    public class Sound_Manager : WonderSingleton<Sound_Manager>, IResetable
    {
        /// <summary>
        /// Set in AwakeSingleton with GetComponent, so a Sound_Loader must be on the same
        /// GameObject before any PlaySound call.
        /// </summary>
        Sound_Loader loader;

        [SerializeField]
        AudioMixerGroup fxGroup;


        /// <summary>
        /// Free one-shot sources whose output goes to fxGroup, used when effects are not bypassed.
        /// </summary>
        List<AudioSource> freeOneshotSourcesSFX = new List<AudioSource>();
        /// <summary>
        /// Free one-shot sources with no mixer group, used for bypassEffects plays; a freed source
        /// goes back to this list or the one above depending on whether its outputAudioMixerGroup
        /// equals fxGroup.
        /// </summary>
        List<AudioSource> freeOneshotSources = new List<AudioSource>();
        /// <summary>
        /// Each holder maps to all sources currently playing it, so one sound can overlap itself
        /// and StopSound stops every copy.
        /// </summary>
        Dictionary<SoundFileHolder, List<AudioSource>> usedOneshotSources = new Dictionary<SoundFileHolder, List<AudioSource>>();

        List<AudioSource> freeLoopSources = new List<AudioSource>();
        Dictionary<SoundFileHolder, List<AudioSource>> usedLoopSources = new Dictionary<SoundFileHolder, List<AudioSource>>();
        /// <summary>
        /// Maps a caller-given loop ID to the holder it started; stopping by ID stops every loop
        /// source of that holder, including ones started without that ID.
        /// </summary>
        Dictionary<string, SoundFileHolder> usedLoopSourcesByID = new Dictionary<string, SoundFileHolder>();

        protected override void AwakeSingleton()
        {
            loader = GetComponent<Sound_Loader>();

            // A duration of 0 applies the saved setting at once; on first launch sound is on,
            // because SoundEnabled defaults to 1.
            fxGroup.audioMixer.DOSetFloat("Sound_Volume", SoundEnabled() ? 0 : -80f, 0.0f);
        }

        public void PlaySound(IntroSounds sound, bool looping = false, string loopID = "")
        {
            PlaySound(loader.GetSoundfile(sound), looping, loopID);
        }

        public void StopSound(IntroSounds sound, float fadeTime, bool looping = false, string loopID = "")
        {
            StopSound(loader.GetSoundfile(sound), looping, loopID);
        }

        public void StopSound(IntroSounds sound, bool looping = false, string loopID = "")
        {
            StopSound(loader.GetSoundfile(sound), looping, loopID);
        }


        public void PlaySound(Beeps sound, bool bypassEffects = false, bool looping = false, string loopID = "")
        {
            PlaySound(loader.GetSoundfile(sound), looping, loopID, bypassEffects);
        }

        public void PlaySound(HeartBeats sound, bool looping = false, string loopID = "")
        {
            PlaySound(loader.GetSoundfile(sound), looping, loopID);
        }

        public void PlaySound(ChannelSwitch sound, bool looping = false, string loopID = "")
        {
            PlaySound(loader.GetSoundfile(sound), looping, loopID);
        }

        public void StopSound(HeartBeats sound, float fadeTime = 0, bool looping = false, string loopID = "")
        {
            StopSound(loader.GetSoundfile(sound), looping, loopID);
        }

        public void StopSound(Beeps sound, float fadeTime, bool looping = false, string loopID = "")
        {
            StopSound(loader.GetSoundfile(sound), looping, loopID);
        }

        public void StopSound(Beeps sound, bool looping = false, string loopID = "")
        {
            StopSound(loader.GetSoundfile(sound), looping, loopID);
        }

        public void StopSound(string loopID)
        {
            StopLoop(loopID);
        }

        public void ToggleSound(bool enable)
        {
            // The mixer fades over two seconds, but the new state is saved at once, so
            // SoundEnabled reports the new value before the fade ends.
            fxGroup.audioMixer.DOSetFloat("Sound_Volume", enable ? 0f : -80f, 2f);
            PlayerPrefs.SetInt("Sound_Volume", enable ? 1 : 0);
        }

        public bool SoundEnabled()
        {
            return PlayerPrefs.GetInt("Sound_Volume", 1) == 1;
        }

        void PlaySound(SoundFileHolder soundHolder, bool looping, string loopID, bool bypassEffects = false)
        {
            if (soundHolder == null)
            {
                return;
            }
            if (looping)
                PlayLoop(soundHolder, loopID);
            else
                PlayOneshot(soundHolder, bypassEffects);
        }

        void StopSound(SoundFileHolder soundHolder, bool looping, string loopID)
        {
            // A loop ID takes precedence over the looping flag; with neither, the holder is
            // stopped as a one-shot.
            if (!string.IsNullOrEmpty(loopID))
            {
                StopLoop(loopID);
            }
            else if (looping)
            {
                StopLoop(soundHolder);
            }
            else
            {
                StopSound(soundHolder);
            }
        }


        void PlayOneshot(SoundFileHolder soundHolder, bool bypassEffects = false)
        {
            // Bypassed plays take from the unrouted list and tell GetFreeSource to leave a newly
            // made source unrouted.
            AudioSource source = GetFreeSource(bypassEffects ? freeOneshotSources : freeOneshotSourcesSFX, bypassEffects);
            // Bypassed one-shots play even when sound is disabled; otherwise a source is still
            // taken and held for the clip length, but nothing is played on it.
            if (bypassEffects || SoundEnabled())
            {
                source.PlayOneShot(soundHolder.clip, soundHolder.volume);
            }

            StartCoroutine(BlockSourceForOneshot(soundHolder, source));
        }

        IEnumerator BlockSourceForOneshot(SoundFileHolder oneshot, AudioSource source)
        {
            source.name = "OneshotAudioSource (" + oneshot.clip.name + ")";
            if (!usedOneshotSources.ContainsKey(oneshot))
                usedOneshotSources.Add(oneshot, new List<AudioSource>());

            usedOneshotSources[oneshot].Add(source);
            // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the source stays held
            // until time runs again.
            yield return new WaitForSeconds(oneshot.clip.length);

            // Only this play's source is freed; a later play of the same sound plays on.
            if (usedOneshotSources.ContainsKey(oneshot) && usedOneshotSources[oneshot].Remove(source))
            {
                // Reached only when Remove succeeds; if StopSound or Reset already returned this
                // source, Remove fails and the source is not added to a free list a second time.
                source.Stop();
                (source.outputAudioMixerGroup == fxGroup ? freeOneshotSourcesSFX : freeOneshotSources).Add(source);
                source.name = "OneshotAudioSource (free)";
            }
        }

        void StopSound(SoundFileHolder soundHolder)
        {
            if (!usedOneshotSources.ContainsKey(soundHolder)) { return; }

            // Stops every copy of this holder and returns each source to the free list that
            // matches its mixer group; the emptied list stays in the dictionary for reuse.
            foreach (var item in usedOneshotSources[soundHolder])
            {
                item.Stop();
                (item.outputAudioMixerGroup == fxGroup ? freeOneshotSourcesSFX : freeOneshotSources).Add(item);
                item.name = "OneshotAudioSource (free)";
            }
            usedOneshotSources[soundHolder].Clear();
        }




        void PlayLoop(SoundFileHolder soundHolder, string loopID)
        {
            if (!string.IsNullOrEmpty(loopID))
            {
                // Stopping the previous owner of this ID also removes the ID entry, so the Add
                // below cannot throw on a repeated ID.
                StopLoop(loopID);
                usedLoopSourcesByID.Add(loopID, soundHolder);
            }

            // Loop sources pass bypassEffects false, so new ones are routed through fxGroup and
            // follow the global sound volume.
            AudioSource source = GetFreeSource(freeLoopSources, false);

            source.clip = soundHolder.clip;
            source.loop = true;
            source.volume = soundHolder.volume;
            source.Play();

            if (!usedLoopSources.ContainsKey(soundHolder))
                usedLoopSources.Add(soundHolder, new List<AudioSource>());
            usedLoopSources[soundHolder].Add(source);
            source.name = "LoopAudioSource (" + soundHolder.clip.name + ")";
        }

        void StopLoop(string loopID)
        {
            if (!usedLoopSourcesByID.ContainsKey(loopID))
                return;
            StopLoop(usedLoopSourcesByID[loopID]);
            usedLoopSourcesByID.Remove(loopID);
        }

        void StopLoop(SoundFileHolder soundHolder)
        {
            if (!usedLoopSources.ContainsKey(soundHolder)) { return; }

            foreach (var item in usedLoopSources[soundHolder])
            {
                item.Stop();
                freeLoopSources.Add(item);
                item.name = "LoopAudioSource (free)";
            }
            usedLoopSources[soundHolder].Clear();

            // Unlike the one-shot path, the holder key is removed here.
            usedLoopSources.Remove(soundHolder);
        }



        AudioSource GetFreeSource(List<AudioSource> list, bool bypassEffects)
        {
            AudioSource source = null;
            // An empty pool grows by one: a child GameObject holding a 2D (spatialBlend 0)
            // AudioSource at full volume. Sources are never destroyed, so each pool ends up as
            // large as the most sources used from it at the same time.
            if (list.Count == 0)
            {
                GameObject sourceGO = new GameObject("new source");
                sourceGO.transform.SetParent(this.transform, false);
                source = sourceGO.AddComponent<AudioSource>();
                source.spatialBlend = 0;
                source.volume = 1;
                if (bypassEffects == false)
                    source.outputAudioMixerGroup = fxGroup;
            }
            else
            {
                // Takes the first free source; all sources in one list share the same routing.
                source = list[0];
                list.RemoveAt(0);
            }
            return source;
        }

        public void SaveInitialState()
        {
        }

        public void Reset()
        {
            // Returns every tracked source to its pool without renaming it; one-shot coroutines
            // still waiting later find their source gone from the dictionary and do nothing.
            foreach (var oneshotSource in usedOneshotSources)
            {
                foreach (var source in oneshotSource.Value)
                {
                    source.Stop();
                    (source.outputAudioMixerGroup == fxGroup ? freeOneshotSourcesSFX : freeOneshotSources).Add(source);
                }
            }
            usedOneshotSources.Clear();

            foreach (var loopSource in usedLoopSources)
            {
                foreach (var source in loopSource.Value)
                {
                    source.Stop();
                    freeLoopSources.Add(source);
                }
            }
            usedLoopSources.Clear();
            usedLoopSourcesByID.Clear();
        }
    }
}
