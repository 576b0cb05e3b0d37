/*
 * A building on the channel_2 map. It stays hidden until FadeIn, pulses while it holds unread
 * messages, and a click on it raises onLandmarkClicked with its identifier. Sprite is the picture
 * shown for it in the radio header.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Landmark : MonoBehaviour, IPointerClickHandler
{
    public string identifier;

    public Action<string> onLandmarkClicked;
    public Action onLandmarkBecameVisible;

    [SerializeField] private Sprite sprite;
    [SerializeField] private CanvasGroup group;
    [SerializeField] private Image pulse;
    [SerializeField] private float fadeInTime = 0.5f;
    [SerializeField] private float pulseTime = 0.6f;

    private bool visible;

    public Sprite Sprite { get { return sprite; } }

    private void Awake()
    {
        group.alpha = 0;
        group.blocksRaycasts = false;
        pulse.gameObject.SetActive(false);
    }

    public void FadeIn()
    {
        if (visible)
            return;

        visible = true;
        group.blocksRaycasts = true;
        group.DOFade(1, fadeInTime);

        if (onLandmarkBecameVisible != null)
            onLandmarkBecameVisible();
    }

    public void TogglePulse(bool enable)
    {
        pulse.transform.DOKill();
        pulse.transform.localScale = Vector3.one;
        pulse.gameObject.SetActive(enable);

        if (enable)
            pulse.transform.DOScale(1.3f, pulseTime).SetLoops(-1, LoopType.Yoyo);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onLandmarkClicked != null)
            onLandmarkClicked(identifier);
    }
}
