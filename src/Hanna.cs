/*
 * Moves a UI element with a short anchored-position tween and ties its button's interactability to
 * the landmark it was last moved to: when that landmark reports that it became visible, the button
 * is disabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Hanna : MonoBehaviour
{
    private Landmark currentLandmark;

    private RectTransform rTr;
    private Button button;

    private void Awake()
    {
        rTr = GetComponent<RectTransform>();
        button = GetComponentInChildren<Button>();
    }

    public void ToggleClickable(bool clickable)
    {
        button.interactable = clickable;
    }

    private void DisableClickable()
    {
        ToggleClickable(false);
    }

    public void MoveHanna(Vector2 targetPosition)
    {
        // Unsubscribes from the previous landmark first, so only the current landmark can disable
        // the button.
        if (currentLandmark != null)
        {
            currentLandmark.onLandmarkBecameVisible -= DisableClickable;
            currentLandmark = null;
        }

        rTr.DOAnchorPos(targetPosition, 0.3f).SetEase(Ease.InQuad);
    }

    public void MoveHanna(Landmark building, Vector2 targetPosition)
    {
        MoveHanna(targetPosition);
        currentLandmark = building;
        currentLandmark.onLandmarkBecameVisible += DisableClickable;
    }
}
