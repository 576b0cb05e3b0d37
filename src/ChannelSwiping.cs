/*
 * Moves the two channel views between the main channel (channel_1) and the military channel
 * (channel_2) and keeps ChannelSwitchManager's state in step: 1 = main channel, 0 = military
 * channel. A drag sets the views and the state directly; a switch moves the views with their
 * LerpMovers and runs the state to its end over switchTime, then reports the end.
 */
using System.Collections;
using UnityEngine;
using BriraTro;

public class ChannelSwiping : WonderSingleton<ChannelSwiping>
{
    [SerializeField]
    private LerpMover[] channelMovers;
    [SerializeField]
    private float switchTime = 0.4f;
    /// <summary>
    /// Part of the screen width a swipe must cover to switch the channel.
    /// </summary>
    [SerializeField, Range(0f, 1f)]
    private float switchThreshold = 0.2f;

    private bool _onMainChannel = true;
    public bool onMainChannel { get { return _onMainChannel; } }

    public void UpdateChannelDrag(float alpha)
    {
        alpha = Mathf.Clamp(alpha, 0, 1);
        foreach (LerpMover mover in channelMovers)
        {
            mover.UpdateDrag(alpha);
        }
        ChannelSwitchManager.I.UpdateSwitchingState(alpha);
    }

    /// <summary>
    /// Ends a swipe. swipeAlpha is the part of the screen width the finger moved to the left.
    /// </summary>
    public void SwitchChannel(float swipeAlpha)
    {
        if (_onMainChannel)
            SwitchChannel(swipeAlpha < switchThreshold);
        else
            SwitchChannel(swipeAlpha <= -switchThreshold);
    }

    public void SwitchChannel(bool toMainChannel)
    {
        if (_onMainChannel != toMainChannel)
        {
            Sound_Manager.I.PlaySound(toMainChannel ? ChannelSwitch.ToMain : ChannelSwitch.ToMilitary);
        }
        _onMainChannel = toMainChannel;

        foreach (LerpMover mover in channelMovers)
        {
            mover.MoveTo(toMainChannel, switchTime);
        }

        StopAllCoroutines();
        StartCoroutine(SwitchingCo(toMainChannel ? ChannelSwitchManager.MAINCHANNEL : ChannelSwitchManager.MILITARYCHANNEL));
    }

    public void Click_ChangeChannel()
    {
        SwitchChannel(!_onMainChannel);
    }

    private IEnumerator SwitchingCo(float target)
    {
        float start = ChannelSwitchManager.I.currentSwitchState;
        for (float t = 0; t < switchTime; t += Time.deltaTime)
        {
            ChannelSwitchManager.I.UpdateSwitchingState(Mathf.Lerp(start, target, t / switchTime));
            yield return null;
        }
        ChannelSwitchManager.I.EndSwitching(target);
    }
}
