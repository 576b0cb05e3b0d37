/*
 * Fades a button's CanvasGroup in or out on request. It registers with
 * UI_IngameButtonElementsManager and starts fully transparent in Awake, and Toggle tweens the
 * alpha to 1 or 0 over half a second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_IngameButtonElement : MonoBehaviour {

    CanvasGroup canvasGroup;

    void Awake () {
        // Needs a CanvasGroup on the same object; alpha 0 keeps it hidden until the first
        // Toggle(true).
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
        UI_IngameButtonElementsManager.I.RegisterNewElement(this);
    }

    void OnDestroy()
    {
        UI_IngameButtonElementsManager.I.UnregisterElement(this);
    }

    public void Toggle(bool enable)
    {
        canvasGroup.DOFade(enable ? 1 : 0, 0.5f);
    }
}
