/*
 * Shows a fading loading overlay with a looping sound for a minimum time, then hides itself.
 * ShowFor with a non-negative time shows it and starts the countdown run by Update; a negative
 * time asks for it to hide, which is refused while a short countdown is still running.
 */
using DG.Tweening;
using UnityEngine;
using BriraTro;

public class GUI_LoadingScreen : WonderSingleton<GUI_LoadingScreen>
{
    const string SCREENSOUND = "checkSystem";

    [SerializeField]
    CanvasGroup loadingIndicator;
    [SerializeField]
    GUI_LoadingIndicator indicator;

    float minActiveTime;

    protected override void AwakeSingleton()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // The looping sound is tagged with SCREENSOUND so OnDisable can stop it by that tag; the
        // stop is skipped once the sound manager is gone.
        Sound_Manager.I.PlaySound(IntroSounds.loop_checkSystem_loadingscreen, true, SCREENSOUND);
    }

    void OnDisable()
    {
        if (Sound_Manager.I != null)
        {
            Sound_Manager.I.StopSound(SCREENSOUND);
        }
    }

    void Update()
    {
        minActiveTime -= Time.deltaTime;
        if (minActiveTime < 0)
        {
            HideLoadingScreen();
        }
    }

    void HideLoadingScreen()
    {
        // Disabling the component stops the Update countdown while the object stays active for the
        // fade-out.
        enabled = false;
        loadingIndicator.DOFade(0, 0.15f).SetEase(Ease.InOutQuint).OnComplete(() => gameObject.SetActive(false));
    }

    void ShowLoadingScreen(float activeTime)
    {
        // Kills a fade-out still in flight so its completion cannot deactivate the screen just
        // shown.
        loadingIndicator.DOKill();
        gameObject.SetActive(true);
        minActiveTime = activeTime;
        // With 0 the component stays disabled, so the screen remains until ShowFor gets a negative
        // time.
        enabled = minActiveTime > 0;
        // Times over 2 s show a frozen indicator, shorter ones an animated one.
        if (activeTime > 2)
        {
            indicator.ShowLoadingFrozen();
        }
        else
        {
            indicator.AnimateLoading();
        }
        loadingIndicator.DOFade(1, 0.4f).SetEase(Ease.InOutQuint).SetDelay(0.2f);
    }

    public void ShowFor(float activeTime = 2)
    {
        if (activeTime >= 0)
        {
            ShowLoadingScreen(activeTime);
            return;
        }

        if (!gameObject.activeSelf) { return; }

        // A running countdown of 2 s or less is left to finish; e.g. after ShowFor(5), a hide
        // request with 4 s left hides at once, but with 1.5 s left it is ignored.
        if (enabled && minActiveTime <= 2) { return; }
        
        HideLoadingScreen();
    }

}
