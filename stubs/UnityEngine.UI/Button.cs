// Stands in for UnityEngine.UI.Selectable and Button: a click (IPointerClickHandler) invokes onClick
// when the button is active, enabled, interactable and no enabled CanvasGroup above it has
// interactable off (Unity's rule, up to a group with ignoreParentGroups).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		[SerializeField] bool m_Interactable = true;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		protected bool IsInteractable()
		{
			return m_Interactable && CanvasGroup.AllowedByGroups(transform, g => g.interactable);
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		public void OnPointerClick(PointerEventData eventData)
		{
			if (!isActiveAndEnabled || !IsInteractable()) return;
			m_OnClick.Invoke();
		}
	}
}
