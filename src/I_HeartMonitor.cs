/// <summary>
/// A display that follows the heart-rate changes and fades sent by HeartMonitorManager.
/// </summary>
public interface I_HeartMonitor
{
    void SetMood(HeartMonitorManager.HeartRate heartRate);
    void FadeIn();
    void FadeOut();
}
