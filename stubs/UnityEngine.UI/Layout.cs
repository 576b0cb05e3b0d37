// Stands in for UnityEngine.UI.LayoutElement and VerticalLayoutGroup: the minimum height and the
// padding the scripts set and read back.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class LayoutElement : UIBehaviour
	{
		[SerializeField] float m_MinHeight = -1f;

		public float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField] RectOffset m_Padding = new RectOffset();

		public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
	}

	public class VerticalLayoutGroup : LayoutGroup
	{
	}
}
