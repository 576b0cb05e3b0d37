// Stands in for UnityEngine.U2D.SpriteAtlas: src only imports the namespace, so the type holds nothing.
namespace UnityEngine.U2D
{
	public class SpriteAtlas : Object
	{
	}
}
