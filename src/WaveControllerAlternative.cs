/*
 * Blends three VectrosityWave components through a list of configured wave setups as one progress
 * value, alpha, runs from 0 to 1. A row of light bars and a looping wave sound follow the same
 * alpha. Start applies the first setup pack, records the result as the start state and wires up
 * the control button's events. Outside debug mode, WelcomeScreenManager events fade the waves and
 * cover screen in and unblock the button. A click starts WaveAnimation, which feeds curve-shaped
 * alpha into UpdateWaves every frame. UpdateWaves rebuilds the setup list, derives endAlpha,
 * interpolates the waves, turns the button and lights the bars, and the lit-bar count selects the
 * sound level.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BriraTro;


public class WaveControllerAlternative : MonoBehaviour {
    VectrosityWave wave1, wave2, wave3;
    /// <summary>
    /// Filled from GetComponents in Start; every loop indexes 0 to 2.
    /// </summary>
    VectrosityWave[] waves;
    [SerializeField] bool DEBUG_MODE;
    [SerializeField] WaveControlButtonAlternative controlButton;
    [SerializeField] LEDStripeAnimator ledStripe;
    [SerializeField] Transform lightrayContainer;
    [SerializeField] CanvasGroup fadeOutScreen;
    [SerializeField] Slider debugAlphaSlider;
    bool animationIsRunning;
    /// <summary>
    /// Progress value at which the end-position pack sits in the extended setup list; recomputed on
    /// each UpdateWaves and used by the button rotation and the light bars.
    /// </summary>
    float endAlpha;

    [Header("Animation Adjustments")]
    [SerializeField] bool loopAnimation;
    [SerializeField] bool sliderIsTime;
    [SerializeField] AnimationCurve animationCurve;

    [SerializeField] float lightbarFadeInDuration = 1;
    [SerializeField] float animationSpeed = 0.1f;
    [SerializeField] bool stopIdleAnimationsOnStart;

    /// <summary>
    /// Wave state right after the first pack is applied; the fade-in stretch tweens return to these
    /// values.
    /// </summary>
    WaveSetup[] waveStartSetups;

    [Header("Wave Setup")]
    [SerializeField] WaveSetupPack[] waveSetups;

    CanvasGroup waveCanvasGroup;


    /// <summary>
    /// Index of the setup segment alpha falls in; kept between calls, so when no segment matches
    /// the previous one is reused.
    /// </summary>
    int part;

    void Awake() {
        if (!DEBUG_MODE) {
            // Awake runs before Start, so outside debug mode the slider is gone before anything
            // could use it; WaveAnimation writes to it only under DEBUG_MODE.
            Destroy(debugAlphaSlider.gameObject);
        }
    }

    void OnValidate() {
    }
    // Use this for initialization
    void Start() {
        waves = GetComponents<VectrosityWave>();

        // Wave j takes entry j of the first pack, and the resulting setups are then read back as
        // the start state.
        for (int j = 0; j < 3; j++) {
            waves[j].SetupWave(waveSetups[0].ToArray()[j]);
        }
        waveStartSetups = new WaveSetup[3] { waves[0].GetCurrentSetup(), waves[1].GetCurrentSetup(), waves[2].GetCurrentSetup() };

        if (waves.Length < 3) {
            Debug.LogError("couldn't find the vectrocity waves !");
            return;
        }

        // The two int actions bind to the int overload of OnButtonChange. The float action binds
        // to the public float overload, which ignores input while the animation runs.
        controlButton.onPositionIncrease += OnButtonChange;
        controlButton.onPositionDecrease += OnButtonChange;
        controlButton.onButtonPositionChange += OnButtonChange;
        controlButton.onButtonClick += OnButtonClick;
        if (!DEBUG_MODE) {
            // The canvas group is added at runtime and starts invisible so FadeWaves can fade it
            // in.
            waveCanvasGroup = GameObject.Find("VectorCanvas").AddComponent<CanvasGroup>();
            waveCanvasGroup.alpha = 0;
            WelcomeScreenManager.I.OnFadeWaves += FadeWaves;
            WelcomeScreenManager.I.OnFadeButtonScreen += FadeScreen;
        } else {
            // In debug mode there is no welcome flow, so the button is usable at once and the
            // waves are placed at alpha 0.
            controlButton.BlockButton(false);
            UpdateWaves(0f);
        }


    }

    /// <summary>
    /// When enabling, the canvas fades in and all three vertical stretches are zeroed, then bounce
    /// elastically back to their start values over 0.5 s. When the third tween completes,
    /// UpdateWaves(0) reapplies the interpolated state. Disabling only fades the canvas out.
    /// </summary>
    public void FadeWaves(bool enable, float time) {
        waveCanvasGroup.DOFade(enable == true ? 1 : 0, time);
        if (enable == true) {
            waves[0].verticalStretchFactor = 0;
            waves[1].verticalStretchFactor = 0;
            waves[2].verticalStretchFactor = 0;
            DOTween.To(() => waves[0].verticalStretchFactor, x => waves[0].verticalStretchFactor = x, waveStartSetups[0].verticalStretchFactor, 0.5f)
                .SetEase(Ease.OutElastic);
            DOTween.To(() => waves[1].verticalStretchFactor, x => waves[1].verticalStretchFactor = x, waveStartSetups[1].verticalStretchFactor, 0.5f)
                .SetEase(Ease.OutElastic);
            DOTween.To(() => waves[2].verticalStretchFactor, x => waves[2].verticalStretchFactor = x, waveStartSetups[2].verticalStretchFactor, 0.5f)
                .SetEase(Ease.OutElastic).OnComplete(() => {
                    UpdateWaves(0f);
                });

            controlButton.BlockButton(false);
            ledStripe.StartAnimation();
        }
    }

    public void FadeScreen(bool enable, float time) {
        // Inverse mapping: enable true makes the cover transparent yet keeps it blocking raycasts;
        // false makes it opaque with raycasts passing.
        fadeOutScreen.DOFade(enable == true ? 0 : 1, time);
        fadeOutScreen.blocksRaycasts = enable;
    }

    void OnButtonChange(int position) {
        Transform child;
        // Bars with index up to position are activated before fading in, so the fade is visible;
        // the rest fade out but stay active.
        for (int i = 0; i < lightrayContainer.childCount; i++) {
            child = lightrayContainer.GetChild(i);
                if (i <= position) {
                    child.gameObject.SetActive(true);
                    child.GetComponent<Image>().DOFade(1, 0.25f);
                } else if (i > position) {
                    child.GetComponent<Image>().DOFade(0, 0.25f);
                }
        }
        UpdateWaves(position);


        // Reaching the last position blocks the button and finishes the welcome screen through a
        // zero-second wait coroutine.
        if (position == controlButton.maxPositions - 1) {
            controlButton.BlockButton(true);
            StartCoroutine(WaitSecondsToCloseScene(0));
        }

        // Each position from 0 to 7 plays its knob click and replaces the loop stored under
        // "know_waves"; negative positions share the first level, and 8 or more plays the end
        // click and stops the loop.
        if (position < 1)
        {
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.fx_turnKnob_01, false, string.Empty);
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.loop_waves_level_01, true, "know_waves");
        }
        if (position == 1)
        {
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.fx_turnKnob_02, false, string.Empty);
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.loop_waves_level_02, true, "know_waves");
        }
        if (position == 2)
        {
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.fx_turnKnob_03, false, string.Empty);
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.loop_waves_level_03, true, "know_waves");
        }
        if (position == 3)
        {
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.fx_turnKnob_04, false, string.Empty);
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.loop_waves_level_04, true, "know_waves");
        }
        if (position == 4)
        {
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.fx_turnKnob_05, false, string.Empty);
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.loop_waves_level_05, true, "know_waves");
        }
        if (position == 5)
        {
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.fx_turnKnob_06, false, string.Empty);
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.loop_waves_level_06, true, "know_waves");
        }
        if (position == 6)
        {
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.fx_turnKnob_07, false, string.Empty);
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.loop_waves_level_07, true, "know_waves");
        }
        if (position == 7)
        {
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.fx_turnKnob_08, false, string.Empty);
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.loop_waves_level_08, true, "know_waves");
        }
        if (position >= 8)
        {
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.fx_turnKnob_end, false, string.Empty);
            Sound_Manager.I.StopSound("know_waves");
        }
    }

    public void OnButtonChange(float alpha) {
        if (animationIsRunning) return;
        UpdateWaves(alpha);
    }

    void OnButtonClick() {
        // The guard keeps a second WaveAnimation coroutine from starting. The light ray container
        // must carry a CanvasGroup for the fade.
        if (animationIsRunning) return;
        lightrayContainer.GetComponent<CanvasGroup>().DOFade(1, lightbarFadeInDuration);
        StartCoroutine(WaveAnimation());
        if (stopIdleAnimationsOnStart) {
            foreach (VectrosityWave wave in waves) {
                wave.StopIdleAnimation();
            }
        }

    }

    IEnumerator WaveAnimation() {
        float alpha = 0;
        animationIsRunning = true;
        // Raw time grows by deltaTime * animationSpeed each frame, so with animationSpeed 0.1 a
        // pass lasts about 10 s; the curve maps time to wave progress.
        while (alpha <= 1) {
            UpdateWaves(animationCurve.Evaluate(alpha));
            alpha += Time.deltaTime * animationSpeed;
            if (DEBUG_MODE) {
                if (sliderIsTime) {
                    debugAlphaSlider.value = alpha;
                } else {
                    debugAlphaSlider.value = animationCurve.Evaluate(alpha);
                }
            }
            yield return null;
        }
        if (loopAnimation) {
            // Looping starts a fresh pass and leaves animationIsRunning true, so clicks stay
            // ignored for good.
            StartCoroutine(WaveAnimation());
            yield break;
        } else {
            animationIsRunning = false;

            // Level -1 plays the end click, stops the loop and is stored as the current level.
            UpdateSound(-1);

            // After a 1 s delay, each wave's vertical stretch falls to 0 over 1 s, flattening the
            // waves.
            DOTween.To(() => waves[0].verticalStretchFactor, x => waves[0].verticalStretchFactor = x, 0, 1)
            .SetEase(Ease.OutExpo).SetDelay(1);
            DOTween.To(() => waves[1].verticalStretchFactor, x => waves[1].verticalStretchFactor = x, 0, 1)
            .SetEase(Ease.OutExpo).SetDelay(1);
            DOTween.To(() => waves[2].verticalStretchFactor, x => waves[2].verticalStretchFactor = x, 0, 1)
            .SetEase(Ease.OutExpo).SetDelay(1);

            if (!DEBUG_MODE) {
                WelcomeScreenManager.I.OnWelcomeScreenFinished();
            }

            if (stopIdleAnimationsOnStart) {
                foreach (VectrosityWave wave in waves) {
                    wave.StartIdleAnimation();
                }
            }
        }

    }
    IEnumerator WaitSecondsToCloseScene(float seconds) {
        yield return new WaitForSeconds(seconds);
        WelcomeScreenManager.I.OnWelcomeScreenFinished();
    }

    void UpdateWaves(int waveSetupNumber) {
    }

    void UpdateWaves(float alpha) {
        if (waves == null) return;

        WaveSetup[][] setup = new WaveSetup[waveSetups.Length + 1][];

        List<WaveSetup[]> extendedSetup = new List<WaveSetup[]>();
        int endSetupIndex = -1;
        setup[0] = waveStartSetups;

        // Builds the extended list from the packs. A pack flagged as the end position records its
        // index, and the last flagged pack wins. A pack with addMirroredWaveBehind gets a mirrored
        // entry inserted right after it. Example: packs A, B (mirrored), C (end) give [A, B, M, C]
        // with endSetupIndex 3.
        for (int j = 0; j < waveSetups.Length; j++) {
            extendedSetup.Add(waveSetups[j].ToArray());
            if (waveSetups[j].isEndPosition) {
                endSetupIndex = extendedSetup.Count - 1;
            }
            if (waveSetups[j].addMirroredWaveBehind) {
                // The entry before this pack, or the start setups for the first one, is mirrored on it.
                WaveSetup[] before = extendedSetup.Count > 1 ? extendedSetup[extendedSetup.Count - 2] : waveStartSetups;
                extendedSetup.Add(WaveSetupPack.Mirror(new WaveSetupPack(before), new WaveSetupPack(extendedSetup[extendedSetup.Count - 1])).ToArray());
            }
        }


        // With [A, B, M, C], endAlpha = 3 / 3 = 1. With no pack flagged, endSetupIndex stays -1
        // and endAlpha is negative.
        endAlpha = (float)endSetupIndex / (extendedSetup.Count - 1);

        setup = extendedSetup.ToArray();

        // With n entries, alpha is split into n - 1 equal segments. With n = 4 and alpha 0.5, j =
        // 1 fails (0.5 < 0.333) and j = 2 passes (0.5 < 0.667), so part = 1.
        for (int j = 1; j < setup.Length; j++) {
            if (alpha < (j * 1f / (setup.Length - 1))) {
                part = j - 1;
                break;
            }
        }

        for (int i = 0; i < 3; i++) {
            // Local progress inside the segment: (0.5 - 1/3) * 3 = 0.5, halfway between entries 1
            // and 2; Lerp clamps values outside 0–1.
            float wavePartAlpha = (alpha - (float)part / (setup.Length - 1)) * (setup.Length - 1);
            waves[i].SetupWave(Mathf.Lerp(setup[part][i].verticalStretchFactor, setup[part + 1][i].verticalStretchFactor, wavePartAlpha),
            Mathf.Lerp(setup[part][i].horizontalStretchFactor, setup[part + 1][i].horizontalStretchFactor, wavePartAlpha),
            Mathf.Lerp(setup[part][i].horizontalOffset, setup[part + 1][i].horizontalOffset, wavePartAlpha),
            Mathf.Lerp(setup[part][i].speed, setup[part + 1][i].speed, wavePartAlpha));
            // The button rotation relies on endAlpha computed above, so the list must be built
            // first.
            controlButton.UpdateButton(alpha, endAlpha);

            UpdateLightbars(alpha);

        }
    }

    void Update() {

    }

    void UpdateLightbars(float alpha) {
        Transform child;
        int litLightbars = 0;
        // Fill = 1 - |endAlpha - alpha| / endAlpha, and bar i lights when fill ≥ i / 9. With
        // endAlpha 0.75 and alpha 0.375, fill is 0.5, so bars 0 to 4 light. At alpha = endAlpha,
        // ten bars qualify, and past it the fill falls again.
        float left = Mathf.Abs(endAlpha - alpha);
        for (int i = 0; i < lightrayContainer.childCount; i++) {
            child = lightrayContainer.GetChild(i);
            if (1 - left / (endAlpha) >= (i * 1f / 9)) {
                child.gameObject.SetActive(true);
                child.GetComponent<Image>().DOFade(1, 0.25f);
                litLightbars++;

            } else {
                child.GetComponent<Image>().DOFade(0, 0.25f);
            }
        }

        // The lit-bar count becomes the sound level.
        UpdateSound(litLightbars);

    }

    void UpdateSound(int waveLevel) {
        // An unchanged level returns early so the loop isn't restarted every frame. The field
        // starts at 0, so an initial level 0 does nothing.
        if (waveLevel == _currentlyPlayedWaveLevel)
            return;
        
        _currentlyPlayedWaveLevel = waveLevel;
        
        // patch gesetzt, es spielte gar kein sound und der sound wurde deshlab auch nicht
        // gestoppt, als die waves ganz nach unten runtergedreht wurden
        Sound_Manager.I.StopSound("know_waves");

        if (waveLevel == 0)
        {
            Sound_Manager.I.StopSound("know_waves");
        }

        // Levels 1 to 7 pick their own click and loop, 8 or more share level 8, and -1 or less
        // plays the end click.
        if (waveLevel == 1)
        {
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.fx_turnKnob_01, false, string.Empty);
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.loop_waves_level_01, true, "know_waves");
        }
        if (waveLevel == 2)
        {
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.fx_turnKnob_02, false, string.Empty);
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.loop_waves_level_02, true, "know_waves");
        }
        if (waveLevel == 3)
        {
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.fx_turnKnob_03, false, string.Empty);
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.loop_waves_level_03, true, "know_waves");
        }
        if (waveLevel == 4)
        {
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.fx_turnKnob_04, false, string.Empty);
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.loop_waves_level_04, true, "know_waves");
        }
        if (waveLevel == 5)
        {
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.fx_turnKnob_05, false, string.Empty);
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.loop_waves_level_05, true, "know_waves");
        }
        if (waveLevel == 6)
        {
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.fx_turnKnob_06, false, string.Empty);
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.loop_waves_level_06, true, "know_waves");
        }
        if (waveLevel == 7)
        {
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.fx_turnKnob_07, false, string.Empty);
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.loop_waves_level_07, true, "know_waves");
        }
        if (waveLevel >= 8)
        {
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.fx_turnKnob_08, false, string.Empty);
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.loop_waves_level_08, true, "know_waves");
        }
        if (waveLevel <= -1)
        {
            Sound_Manager.I.PlaySound(BriraTro.IntroSounds.fx_turnKnob_end, false, string.Empty);
            Sound_Manager.I.StopSound("know_waves");
        }
    }

    /// <summary>
    /// Over about 1/3 s (deltaTime * 3), blends each wave from its current setup to endSetup and
    /// pulls its time toward 0. The final step may overshoot 1, which Lerp clamps.
    /// </summary>
    IEnumerator LerpWaves(WaveSetup[] endSetup) {
        float time = 0;
        WaveSetup[] init = new WaveSetup[3] { waves[0].GetCurrentSetup(), waves[1].GetCurrentSetup(), waves[2].GetCurrentSetup() };

        while (time < 1) {
            time += Time.deltaTime * 3;
            for (int i = 0; i < 3; i++) {
                waves[i].SetupWave(Mathf.Lerp(init[i].verticalStretchFactor, endSetup[i].verticalStretchFactor, time),
            Mathf.Lerp(init[i].horizontalStretchFactor, endSetup[i].horizontalStretchFactor, time),
            Mathf.Lerp(init[i].horizontalOffset, endSetup[i].horizontalOffset, time),
            Mathf.Lerp(init[i].speed, endSetup[i].speed, time));
                waves[i].setTime(Mathf.Lerp(waves[i].time, 0, time));
            }
            yield return null;
        }
    }

    /// <summary>
    /// Last level handled by UpdateSound; defaults to 0.
    /// </summary>
    private int _currentlyPlayedWaveLevel;
}
