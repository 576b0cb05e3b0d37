// Stands in for UnityEngine.UI.ScrollRect: nothing is laid out or drawn, so the vertical scroll
// position (0 = bottom, 1 = top) is kept as set.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		float m_VerticalNormalizedPosition = 1f;

		public float verticalNormalizedPosition { get { return m_VerticalNormalizedPosition; } set { m_VerticalNormalizedPosition = value; } }
	}
}
