/*
 * Makes a button's label look pressed: on pointer down it grows an offset layout element to 10
 * pixels and lowers the vertical layout group's bottom padding by the same amount, and on pointer
 * up or exit restores both. Awake reads the initial padding, so the pressed and normal values are
 * fixed from then on.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonText : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IPointerExitHandler
{
    static int pixelMoveOffset = 10;

    [SerializeField]
    LayoutElement offSetLayout;
    [SerializeField]
    Text text;

    VerticalLayoutGroup layoutGroup;
    Button button;
    int initialBottomPadding;
    int downPadding;

    void Awake()
    {
        button = GetComponent<Button>();
        layoutGroup = GetComponent<VerticalLayoutGroup>();
        initialBottomPadding = layoutGroup.padding.bottom;
        // E.g. an initial bottom padding of 20 gives 10 while pressed; below 10 the pressed
        // padding goes negative.
        downPadding = initialBottomPadding - pixelMoveOffset;
    }

    public void SetLocalizedText(Text_Container localized_Text)
    {
        localized_Text.SetText(text);
    }

    public void SetClick(UnityAction action)
    {
        button.onClick.AddListener(action);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        ResetTextHeight();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        SetTextDown();
    }

    /// <summary>
    /// Exit resets too, so dragging off the button while held does not leave the label down.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        ResetTextHeight();
    }

    void SetTextDown()
    {
        offSetLayout.minHeight = pixelMoveOffset;

        // The padding is written back through the property rather than only changed on the
        // returned object, so the layout group picks up the change.
        var padding = layoutGroup.padding;
        padding.bottom = downPadding;
        layoutGroup.padding = padding;
    }

    void ResetTextHeight()
    {
        offSetLayout.minHeight = 0;

        var padding = layoutGroup.padding;
        padding.bottom = initialBottomPadding;
        layoutGroup.padding = padding;
    }
}
