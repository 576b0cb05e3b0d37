// Stand-in for UnityEngine.RectTransformUtility and a bare UnityEngine.Camera. With no camera (a screen
// space overlay canvas) a screen point is a world point: the root canvas sits at the screen's centre.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
	}

	public static class RectTransformUtility
	{
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
			return true;
		}
	}
}
