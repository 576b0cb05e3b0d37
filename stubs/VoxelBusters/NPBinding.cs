// Stand-in for the native plugin binding (VoxelBusters NativePlugins): NPBinding gives the
// notification service and the utility (rate-my-app dialog) of a phone that only keeps state.
using VoxelBusters.NativePlugins;

public static class NPBinding
{
	static readonly NotificationService notificationService = new NotificationService();
	static readonly Utility utility = new Utility();

	public static NotificationService NotificationService { get { return notificationService; } }
	public static Utility Utility { get { return utility; } }
}
