/*
 * Schedules and clears local notifications through the VoxelBusters NPBinding service. Reminder
 * texts are localized strings looked up by notifKey plus a number, and each notification gets the
 * product name as its Android title.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;

public static class PushNotificationManager
{
    const string notifKey = "PushNotif_General_";

    public static void ClearAllNotifications ()
    {
        NPBinding.NotificationService.ClearNotifications ();
    }

    public static void AddReminderForAppPause()
    {
        List<int> textNumbers = new List<int>();
        for (int i = 1; i <= 5; ++i)
        {
            textNumbers.Add(i);
        }

        // Draws two distinct numbers from 1 to 5 without replacement; Random.Range excludes its
        // upper bound for ints. The first reminder fires after 86400 seconds (one day) and the
        // second after 172800 seconds (two days), for example with keys PushNotif_General_3 and
        // then PushNotif_General_1.
        for (int i = 0; i < 2; i++)
        {
            int index = UnityEngine.Random.Range(0, textNumbers.Count);
            AddNotification((i + 1) * 60 * 60 * 24, GeneralTranslationHolder.I.GetText(notifKey + textNumbers[index]).GetText());
            textNumbers.RemoveAt(index);
        }
    }

    public static void AddNotification (float secondsToWait, string text)
    {
        AddNotification(DateTime.Now.AddSeconds(secondsToWait), text);
    }

    public static void AddNotification(DateTime time, string text)
    {
        CrossPlatformNotification.AndroidSpecificProperties androidSpecificProperties = new CrossPlatformNotification.AndroidSpecificProperties();
        androidSpecificProperties.ContentTitle = Application.productName;
        androidSpecificProperties.LargeIcon = "THE-VIRUS_05.png";
        CrossPlatformNotification notif = new CrossPlatformNotification();
        notif.AlertBody = text;
        notif.FireDate = time;
        notif.AndroidProperties = androidSpecificProperties;
        NPBinding.NotificationService.ScheduleLocalNotification(notif);
    }
}
