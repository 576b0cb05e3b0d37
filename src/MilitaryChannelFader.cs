/*
 * Fades a full-screen channel overlay in and out through its CanvasGroup, and registers as the
 * target of MilitaryChannelFadeManager while alive. The overlay image's enabled flag serves as the
 * active state, so IsActive stays true until a fade-out completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MilitaryChannelFader : MonoBehaviour, I_MilitaryChannelFader {

    CanvasGroup group;

    [SerializeField] private Image channelOverlay;

    public bool IsActive()
    {
        return channelOverlay.enabled;
    }

    void Awake()
    {
        group = GetComponent<CanvasGroup>();
        channelOverlay.enabled = false;
    }

    void Start ()
    {
        group.alpha = 0f;
        MilitaryChannelFadeManager.I.target = this;
    }

    private void OnDestroy() 
    {
        MilitaryChannelFadeManager.I.target = null;   
    }
    public void FadeIn()
    {
        transform.SetAsLastSibling();
        channelOverlay.enabled = true;
        // A fade-out still running would end last and hide the overlay again.
        group.DOKill();
        group.DOFade(1, .5f);
        group.blocksRaycasts = true;
    }

    public void FadeOut()
    {
        group.DOFade(0, 1f).OnComplete(()=> 
        {
            channelOverlay.enabled = false;
        });
        // Input passes through as soon as the fade-out starts, not when it ends.
        group.blocksRaycasts = false;
    }
}
