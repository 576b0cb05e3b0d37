// Stands in for UnityEngine.EventSystems.BaseEventData and PointerEventData: the data handed to the
// pointer handlers (screen position and the movement since the last drag event).
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
	}
}
