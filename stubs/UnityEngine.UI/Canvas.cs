// Stands in for UnityEngine.Canvas: the root of a UI tree. Nothing is drawn and layout is not
// rebuilt, so ForceUpdateCanvases has nothing to do.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public static void ForceUpdateCanvases()
		{
		}
	}
}
