// Stand-in for the native plugin's local notifications: scheduled notifications are not shown by
// any device; they are kept in ScheduledNotifications (fire date and text) for the player to list.
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
	public class NotificationService
	{
		readonly List<CrossPlatformNotification> scheduled = new List<CrossPlatformNotification>();
		int nextId;

		// What the phone has scheduled, in the order it was asked.
		public IReadOnlyList<CrossPlatformNotification> ScheduledNotifications { get { return scheduled; } }

		public string ScheduleLocalNotification(CrossPlatformNotification notification)
		{
			notification.ID = (++nextId).ToString();
			scheduled.Add(notification);
			return notification.ID;
		}

		public void ClearNotifications()
		{
			scheduled.Clear();
		}
	}

	public class CrossPlatformNotification
	{
		public string ID { get; internal set; }
		public string AlertBody { get; set; }
		public System.DateTime FireDate { get; set; }
		public AndroidSpecificProperties AndroidProperties { get; set; }

		public class AndroidSpecificProperties
		{
			public string ContentTitle { get; set; }
			public string LargeIcon { get; set; }
		}
	}
}
