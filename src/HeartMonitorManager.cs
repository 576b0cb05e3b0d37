/*
 * Keeps the current heart rate and passes each change, fade-in and fade-out to every registered
 * I_HeartMonitor in the order they were added; Game_Ambients sets the rate from "heartrate/<name>"
 * entries.
 */
using System.Collections.Generic;

public class HeartMonitorManager
{
    public enum HeartRate
    {
        Low,
        Normal,
        Medium,
        Increased,
        SlighlyHigher,
        High,
        VeryHigh,
        Flatline
    }

    public static readonly HeartMonitorManager I = new HeartMonitorManager();

    /// <summary>
    /// Starts at Normal. A monitor added later gets no SetMood call for earlier changes, so it can
    /// read the rate from here.
    /// </summary>
    public HeartRate currentHeartrate = HeartRate.Normal;

    List<I_HeartMonitor> heartMonitors = new List<I_HeartMonitor>();

    public void AddNewHeartMonitor(I_HeartMonitor heartMonitor)
    {
        heartMonitors.Add(heartMonitor);
    }

    public void RemoveHeartMonitor(I_HeartMonitor heartMonitor)
    {
        heartMonitors.Remove(heartMonitor);
    }

    public void SetMood(HeartRate heartRate)
    {
        currentHeartrate = heartRate;
        // A monitor must not add or remove itself inside these calls, because changing the list
        // while foreach runs throws.
        foreach (I_HeartMonitor heartMonitor in heartMonitors)
        {
            heartMonitor.SetMood(heartRate);
        }
    }

    public void FadeIn()
    {
        foreach (I_HeartMonitor heartMonitor in heartMonitors)
        {
            heartMonitor.FadeIn();
        }
    }

    public void FadeOut()
    {
        foreach (I_HeartMonitor heartMonitor in heartMonitors)
        {
            heartMonitor.FadeOut();
        }
    }
}
