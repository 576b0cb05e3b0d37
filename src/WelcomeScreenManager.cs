/*
 * Drives the intro as two coroutines that fire fade events and intro sounds on a fixed timeline,
 * while the listeners do the actual fading. The events start as empty delegates, so they can be
 * invoked without null checks. Start hides the button screen instantly, StartAnimation builds up
 * to the knob phase, and EndAnimation fades that phase out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using BriraTro;
using Debug = UnityEngine.Debug;

public class WelcomeScreenManager : WonderSingleton<WelcomeScreenManager>
{
    public Action OnWelcomeScreenFinished = delegate { };

    public Action<bool, float> OnFadeWaves = delegate { };

    public Action<bool, float> OnFadeButtonScreen = delegate { };
    public Action<bool> OnFadeHeadphoneScreen = delegate { };
    public Action<bool> OnFadeRadioLineIntroScreen = delegate { };
    public Action<bool> OnFadeRadioSpotIntroScreen = delegate { };
    public Action<bool> OnFadeNewsSnippetIntroScreen = delegate { };

    [SerializeField] private AudioSource source_bg_start;
    [SerializeField] private AudioClip clip_fadeInButton;

    private void Start()
    {
        OnFadeButtonScreen(false,0);
    }

    /// <summary>
    /// Must run through StartCoroutine. About 18 seconds of waits pass before the knob phase: 1, 2,
    /// 1, 9, 3 and 2 seconds.
    /// </summary>
    public IEnumerator StartAnimation()
    {
        Sound_BGLoopManager.I.PlayIntro();
        Sound_Manager.I.PlaySound(IntroSounds.bg_startSounds);
        
        yield return new WaitForSeconds(1);

        OnFadeHeadphoneScreen(true);
        yield return new WaitForSeconds(2);
        OnFadeHeadphoneScreen(false);

        yield return new WaitForSeconds(1);

        OnFadeNewsSnippetIntroScreen(true);

        yield return new WaitForSeconds(9);

        OnFadeRadioSpotIntroScreen(true);

        yield return new WaitForSeconds(3);

        OnFadeRadioSpotIntroScreen(false);
        OnFadeNewsSnippetIntroScreen(false);

        Sound_Manager.I.PlaySound(IntroSounds.loop_loadingSound);
        
        OnFadeRadioLineIntroScreen(true);
        yield return new WaitForSeconds(2);
        Sound_Manager.I.StopSound(IntroSounds.loop_loadingSound);
        
        OnFadeRadioLineIntroScreen(false);

        // Knob phase

        Sound_Manager.I.StopSound(IntroSounds.bg_startSounds);

        Sound_Manager.I.PlaySound(IntroSounds.fx_fadeInKnob);
        Sound_Manager.I.PlaySound(IntroSounds.loop_bg_knob, true, string.Empty);

        OnFadeWaves(true, 0.1f);
        OnFadeButtonScreen(true, 0.1f);
    }

    /// <summary>
    /// Fades the button screen over 1 second and starts the 1-second wave fade after it. The knob
    /// loop stops 1.5 seconds later, 2.5 seconds after the start in total.
    /// </summary>
    public IEnumerator EndAnimation()
    {
        Sound_BGLoopManager.I.FadeToMainLoop();
        OnFadeButtonScreen(false, 1);
        yield return new WaitForSeconds(1f);
        OnFadeWaves(false, 1);

        yield return new WaitForSeconds(1.5f);

        Sound_Manager.I.StopSound(IntroSounds.loop_bg_knob, true, string.Empty);
    }
}
