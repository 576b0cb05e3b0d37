// What the phone itself shows outside the game's canvas: scheduled notifications and native dialogs.
using System;
using System.Collections.Generic;
using VoxelBusters.NativePlugins;

static class Device
{
    public static IEnumerable<string> Notifications()
    {
        foreach (CrossPlatformNotification n in NPBinding.NotificationService.ScheduledNotifications)
            yield return In(n.FireDate - DateTime.Now) + " " + n.AlertBody;
    }

    static string In(TimeSpan t)
    {
        if (t.TotalHours >= 1) return "+" + Math.Round(t.TotalHours) + "h";
        if (t.TotalMinutes >= 1) return "+" + Math.Round(t.TotalMinutes) + "m";
        return "+" + Math.Max(0, Math.Round(t.TotalSeconds)) + "s";
    }

    public static IEnumerable<string> Dialogs()
    {
        return NPBinding.Utility.RateMyApp.OpenDialogs;
    }
}
