// Stands in for UnityEngine.UI.Slider: a value kept in the default range 0..1.
namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[SerializeField] float m_Value;

		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
	}
}
