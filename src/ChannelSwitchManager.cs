using System;

/// <summary>
/// The state of the channel switch: 1 = main channel (channel_1), 0 = military channel (channel_2),
/// values between while dragging or switching.
/// </summary>
public class ChannelSwitchManager
{
    public const float MAINCHANNEL = 1;
    public const float MILITARYCHANNEL = 0;

    public static readonly ChannelSwitchManager I = new ChannelSwitchManager();

    public Action<float> onSwitchingStateUpdated;
    public Action<float> onSwitchingEnded;

    public float currentSwitchState = MAINCHANNEL;

    public void UpdateSwitchingState(float state)
    {
        currentSwitchState = state;
        if (onSwitchingStateUpdated != null)
            onSwitchingStateUpdated(state);
    }

    public void EndSwitching(float state)
    {
        currentSwitchState = state;
        if (onSwitchingEnded != null)
            onSwitchingEnded(state);
    }

    public void Reset()
    {
        currentSwitchState = MAINCHANNEL;
    }
}
