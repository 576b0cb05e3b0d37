/*
 * Rotary control button for the wave scene. It spins about Z as the wave progress changes and
 * pulses a background glow. It reports clicks to subscribers only while it is unblocked.
 * WaveControllerAlternative subscribes to its actions, calls UpdateButton with the current
 * progress and toggles blocking through BlockButton.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WaveControlButtonAlternative : MonoBehaviour, IPointerClickHandler {
    private Transform tr;
    /// <summary>
    /// Starts true, so clicks are ignored until BlockButton(false) is called.
    /// </summary>
    private bool buttonIsBlocked = true;

    [SerializeField] private Image backgroundGlow;
    [SerializeField] private Image buttonGlow;
    public int maxPositions;
    [SerializeField] private float rotationSpeed = 1;

    /// <summary>
    /// No-op defaults let these be invoked without null checks and extended with +=.
    /// </summary>
    public System.Action<int> onPositionIncrease = (int currentButtonPosition) => { };
    public System.Action<int> onPositionDecrease = (int currentButtonPosition) => { };
    public System.Action<float> onButtonPositionChange = (float alpha) => { };
    public System.Action onButtonClick = () => { };


    private void Start() {
        tr = transform;
        tr.localRotation = Quaternion.Euler(0, 0, 0);
        // Loops -1 with Yoyo, so the glow pulses between its current alpha and 0.48 indefinitely.
        backgroundGlow.DOFade(0.48f, 1f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
    }
    void Update() {

    }

    public void UpdateButton(float alpha, float finalAlpha) {
        // Angle = 360 - alpha * rotationSpeed * 180 / finalAlpha, with Lerp clamping alpha to 0–1;
        // with rotationSpeed 1, the button has turned 180 degrees when alpha reaches finalAlpha.
        tr.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(360, 360 - rotationSpeed * 180 / finalAlpha, alpha));
    }

    public void BlockButton(bool blockButton) {
        buttonIsBlocked = blockButton;
    }

    public void OnPointerClick(PointerEventData eventData) {
        if (buttonIsBlocked) return;
        // The endless pulse is killed first so the new fades don't compete with it; the glow drops
        // to 0, then pulses to 0.13.
        backgroundGlow.DOKill();
        backgroundGlow.DOFade(0, 0.1f).OnComplete(() => {
            backgroundGlow.DOFade(0.13f, 0.5f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
        });
        buttonGlow.DOFade(0.9f, 1).SetEase(Ease.OutCirc);
        onButtonClick();
    }

}
