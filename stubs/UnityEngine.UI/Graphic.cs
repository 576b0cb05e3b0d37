// Stands in for UnityEngine.UI.Graphic: the base of Text, Image and RawImage. Nothing is drawn;
// the colour (with its alpha) is kept for the scripts and the player to read.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
	}
}
