/*
 * Drives an on/off switch made of two overlapping images whose alphas cross-fade while the parent
 * rect's pivot slides between two mirrored values. A click flips the state. A drag follows the
 * pointer and, on release, snaps to the side the drag favoured. Both paths play a beep with
 * effects bypassed and call Toggle, which raises onValueChanged only when the state actually
 * changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using BriraTro;

public class GUI_ToggleButton : MonoBehaviour, IPointerClickHandler, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    [SerializeField]
    Image off, on;
    [SerializeField]
    Text text;
    RectTransform onOffParentRect, mainRect;
    float pivotStartX, pivotEndX;
    Rect moveRect;
    float knobPosition;

    float currentAlpha = 0;
    float previousAlpha = 0;
    bool dragging = false;

    bool toggledOn;
    public bool isOn { get { return toggledOn; } set { Toggle(value); } }

    public Action<GUI_ToggleButton> onValueChanged;


    private void Awake()
    {
        onOffParentRect = off.GetComponent<RectTransform>();
        // Half the image width plus its x offset, used as the half-range of the drag mapping in
        // MoveOnOffAlpha.
        knobPosition = onOffParentRect.rect.width / 2 + onOffParentRect.anchoredPosition.x;
        mainRect = onOffParentRect.parent.GetComponent<RectTransform>();
        pivotStartX = onOffParentRect.pivot.x;
        // Mirrors the start pivot around 0.5, e.g. 0.2 becomes 0.8.
        pivotEndX = (pivotStartX - 1) * -1;
    }

    public void Init(Text_Localized text_localized, bool startState)
    {
        SetLocalizedText(text_localized);
        Toggle(startState, true);
    }

    public void SetLocalizedText(Text_Localized text_localized)
    {
        text_localized.SetText(text);
    }

    void OnToggle()
    {
        Toggle(!toggledOn);
    }

    void Toggle(bool toggleOn, bool instant = false)
    {
        off.DOFade(toggleOn ? 0 : 1, instant ? 0 : 0.2f);
        on.DOFade(toggleOn ? 1 : 0, instant ? 0 : 0.2f);
        onOffParentRect.DOPivotX(toggleOn ? pivotEndX : pivotStartX, instant ? 0 : 0.2f);


        currentAlpha = toggleOn ? 1 : 0;

        // The fades and pivot move above still run when the state is unchanged, which snaps the
        // visuals back after a drag that ends on the same side.
        if (toggledOn == toggleOn) return;
        toggledOn = toggleOn;
        if (onValueChanged != null) onValueChanged(this);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks that arrive while a drag is in progress are ignored, so only OnEndDrag decides
        // the state.
        if (dragging) return;

        if (toggledOn == false)
        {
            Sound_Manager.I.PlaySound(Beeps.fx_settingsToggleOn, true);
            AppAnalytics.ActivatedQuickMode();
        }
        else
        {
            Sound_Manager.I.PlaySound(Beeps.fx_settingsToggleOff, true);
        }
        

        OnToggle();
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(mainRect, eventData.position, null, out localPos);

        if (!mainRect.rect.Contains(localPos)) return;
        MoveOnOffAlpha(localPos);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        dragging = false;
        bool result;
        // The threshold depends on direction: rising from the last value needs only above 0.2 to
        // switch on, otherwise the value must stay above 0.8. For example, from 0 a drag to 0.3
        // turns it on, and from 1 a drag to 0.7 turns it off.
        if (currentAlpha > previousAlpha) result = currentAlpha > 0.2f;
        else
            result = currentAlpha > 0.8f;

        if (result == true)
        {
            Sound_Manager.I.PlaySound(Beeps.fx_settingsToggleOn, true);
            AppAnalytics.ActivatedQuickMode();
        }
        else
        {
            Sound_Manager.I.PlaySound(Beeps.fx_settingsToggleOff, true);
        }

        Toggle(result);
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        previousAlpha = currentAlpha;
        currentAlpha = toggledOn ? 1 : 0;
        dragging = true;
    }

    void MoveOnOffAlpha(Vector2 position)
    {
        // Maps local x from -knobPosition to +knobPosition onto 0 to 1; with knobPosition 50, x 0
        // gives 0.5 and x -80 clamps to 0.
        currentAlpha = Mathf.Clamp01((position.x + knobPosition) / (knobPosition * 2));
        Vector2 pivot = onOffParentRect.pivot;
        pivot.x = Mathf.Lerp(pivotStartX, pivotEndX, currentAlpha);
        onOffParentRect.pivot = pivot;

        Color col = on.color;
        col.a = currentAlpha;
        on.color = col;
        col = off.color;
        col.a = 1 - currentAlpha;
        off.color = col;
    }
}
