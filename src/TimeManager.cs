/*
 * Tracks wait times keyed by channel and identifier, saves the unexpired ones to Savegame, and
 * restores them when the singleton is first created. Story code adds waits and polls
 * FinishedDowntime; each change calls Save, which rewrites the whole saved list.
 * AddNotificationForWaittime turns pending waits into local push notifications.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BriraTro;
using DG.Tweening;

public class TimeManager
{
    public static readonly TimeManager I = new TimeManager();

    List<WaitTimeContainer> waits = new List<WaitTimeContainer>();

    /// <summary>
    /// If this class gets called first on app start we will take all waits that the game has saved from the last session and re-add them!
    /// </summary>
    public TimeManager()
    {
        // Without a Savegame nothing is restored, and the list starts empty.
        if (Savegame.I == null)
        {
            return;
        }

        List<WaitTimeContainer> savedWaits = new List<WaitTimeContainer>();

        foreach (Savegame.SavedWaitTimes saveWait in Savegame.I.GetAllWaitTimes())
        {
            // Saved strings are the long date and the long time joined by '|', as Save writes
            // them, both formatted in the current culture. The date part parses to midnight, so
            // the time-of-day fields are added back, and sub-second precision is lost.
            string[] timeSplit = saveWait.dateTimeString.Split('|');
            DateTime date = DateTime.Parse(timeSplit[0]);
            if (timeSplit.Length > 1)
            {
                DateTime timeOfDay = DateTime.Parse(timeSplit[1]);
                date = date.AddHours(timeOfDay.Hour);
                date = date.AddMinutes(timeOfDay.Minute);
                date = date.AddSeconds(timeOfDay.Second);
            }

            savedWaits.Add(new WaitTimeContainer
            {
                waitUntilTime = date,
                channelIdentifier = saveWait.channelIdentifier,
                identifier = saveWait.identifier
            });
        }

        foreach (WaitTimeContainer saveWait in savedWaits)
        {
            // Restored waits carry no notification text, so AddNotificationForWaittime uses its
            // fallback text for them until AddWaitingTime supplies one.
            AddWaitingTime(saveWait.waitUntilTime, saveWait.channelIdentifier, saveWait.identifier, null);
        }
    }

    public void AddWaitingTime(float waitingSecs, string channelIdentifier, string identifier, Text_Container notifText)
    {
        // Counts from the last player selection, not from now: a stamp of 12:00:00 plus 90 seconds
        // gives 12:01:30. The debug flag replaces this with 60 seconds from now.
        DateTime final = Savegame.I.lastSelectionStamp;

        if (Debug_Settings.I.maxDowntimeOf60Secs)
        {
            final = DateTime.Now.AddSeconds(60);
        }
        else
        {
            final = Savegame.I.lastSelectionStamp.AddSeconds(waitingSecs);
        }

        AddWaitingTime(final, channelIdentifier, identifier, notifText);
    }

    public void AddWaitingTime(DateTime dateTime, string channelIdentifier, string identifier, Text_Container notifText)
    {
        foreach (WaitTimeContainer w in waits)
        {
            // An existing wait for the same channel and identifier can only move earlier: with
            // 12:05 stored, a new 12:03 replaces it and is saved, while 12:10 is ignored. Its
            // notification text is replaced in both cases.
            if (w.identifier.Equals(identifier) && (w.channelIdentifier.Equals(channelIdentifier)))
            {
                w.notificationText = notifText;
                if (DateTime.Compare(w.waitUntilTime, dateTime) > 0)
                {
                    w.waitUntilTime = dateTime;
                    Save();
                }
                return;
            }
        }

        WaitTimeContainer wait = new WaitTimeContainer();
        wait.channelIdentifier = channelIdentifier;
        wait.identifier = identifier;
        wait.notificationText = notifText;
        wait.waitUntilTime = dateTime;

        waits.Add(wait);
        Save();
    }

    public bool FinishedDowntime(string _channelIdentifier, string _identifier)
    {
        // The debug skip does not apply while the paywall is visible, so the downtime still holds
        // there.
        if (Debug_Settings.I.autoSkipDowntime && !WonderSingleton<PaywallManager>.I.Visible)
        {
            return true;
        }

        foreach (WaitTimeContainer w in waits)
        {
            if (w.identifier.Equals(_identifier) && (w.channelIdentifier.Equals(_channelIdentifier)))
            {
                return (DateTime.Now.CompareTo(w.waitUntilTime) >= 0);
            }
        }

        // Pairs with no recorded wait count as finished.
        return true;
    }

    /// <summary>
    /// This function deletes all saved wait times.
    /// </summary>
    public void StopWaiting()
    {
        waits.Clear();
        Save();
    }

    void Save()
    {
        // Auto-skip also empties the in-memory list, not just the save.
        if (Debug_Settings.I.autoSkipDowntime)
        {
            waits.Clear();
        }

        Savegame.I.ResetWaitList();
        foreach (WaitTimeContainer w in waits)
        {
            // Only waits still in the future are saved; expired ones stay in memory but are left
            // out of the save.
            if (DateTime.Now.CompareTo(w.waitUntilTime) < 0)
            {
                Savegame.I.SaveWait(w.channelIdentifier, w.identifier, w.waitUntilTime.ToLongDateString() + "|" + w.waitUntilTime.ToLongTimeString());
            }
        }
    }


    public void AddNotificationForWaittime()
    {
        if (Debug_Settings.I.autoSkipDowntime)
        {
            waits.Clear();
        }

        foreach (WaitTimeContainer w in waits)
        {
            if (FinishedDowntime(w.channelIdentifier, w.identifier))
            {
                continue;
            }

            // Logs an error and schedules a placeholder text rather than skipping the wait.
            if (w.notificationText == null)
            {
                Debug.LogError("NO NO NOTIFICATION TEXT");
                PushNotificationManager.AddNotification(w.waitUntilTime, "-missing text-");
                continue;
            }

            PushNotificationManager.AddNotification(w.waitUntilTime, w.notificationText.GetText());
        }
    }

    class WaitTimeContainer
    {
        public DateTime waitUntilTime = DateTime.MinValue;
        public string identifier;
        public string channelIdentifier;
        public Text_Container notificationText;
    }
}
