// Stand-in for the types the native plugin's demo screens (src/VoxelBusters/NativePlugins/Demo)
// name: their base class and the field types they declare. Nothing here does anything.
namespace VoxelBusters.NativePlugins.Demo
{
	public class NPDisabledFeatureDemo : UnityEngine.MonoBehaviour
	{
	}
}

namespace VoxelBusters.NativePlugins
{
	public enum eLeaderboardTimeScope { TODAY, WEEK, ALL_TIME }

	public class Leaderboard
	{
	}

	public class AddressBookContact
	{
	}
}

namespace VoxelBusters.Utility
{
	public class GUIScrollView : UnityEngine.MonoBehaviour
	{
	}
}
