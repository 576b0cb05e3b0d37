/*
 * Opts the object it sits on into Unity EventSystem pointer-down, pointer-up, begin-drag and
 * end-drag callbacks, and keeps a drag threshold that is set in the inspector.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class ChannelDrag : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IBeginDragHandler, IEndDragHandler {

    [SerializeField]
    float dragThreshold;

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
    }
}
