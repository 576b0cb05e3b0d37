/*
 * Shows the paywall panel (buy and restore buttons, price) while the full story is not bought,
 * and hides it again once a purchase or restore succeeds.
 */
using DG.Tweening;
using UnityEngine;

public class PaywallManager : WonderSingleton<PaywallManager>
{
    [SerializeField]
    private CanvasGroup panel;
    [SerializeField]
    private float fadeTime = 0.5f;

    private bool visible;
    public bool Visible { get { return visible; } }

    protected override void AwakeSingleton()
    {
        if (selfDestructed)
            return;

        panel.gameObject.SetActive(false);
    }

    private void Start()
    {
        WonderSingleton<IAPController>.I.OnPurchaseOrRestoreSucceeded += Hide;
    }

    private void OnDestroy()
    {
        if (selfDestructed || WonderSingleton<IAPController>.I == null)
            return;

        WonderSingleton<IAPController>.I.OnPurchaseOrRestoreSucceeded -= Hide;
    }

    /// <summary>
    /// Returns false when the full story is bought; otherwise shows the paywall, at once while
    /// loading, and returns true.
    /// </summary>
    public bool Show(bool isLoading)
    {
        if (WonderSingleton<IAPController>.I.IsFullStoryPurchased())
            return false;

        visible = true;
        panel.DOKill();
        panel.gameObject.SetActive(true);
        panel.blocksRaycasts = true;

        if (isLoading)
        {
            panel.alpha = 1;
        }
        else
        {
            panel.alpha = 0;
            panel.DOFade(1, fadeTime);
        }
        return true;
    }

    private void Hide()
    {
        if (!visible)
            return;

        visible = false;
        panel.DOKill();
        panel.blocksRaycasts = false;
        panel.DOFade(0, fadeTime).OnComplete(() => panel.gameObject.SetActive(false));
    }
}
