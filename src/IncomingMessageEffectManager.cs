using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one effect per channel identifier in a shared static instance. Adding a channel twice logs
/// an error and keeps the first effect. ChangeStyle ignores unknown channels silently, while
/// AnimateFadeIn and TriggerSpecialAnimation log an error and return.
/// </summary>
public class IncomingMessageEffectManager
{
    Dictionary<string, I_IncomingMessageEffect> effectsByIdentifier = new Dictionary<string, I_IncomingMessageEffect>();
    public static readonly IncomingMessageEffectManager I = new IncomingMessageEffectManager();

    public void AddNewEffectObject(I_IncomingMessageEffect effect, string channel)
    {
        if(effectsByIdentifier.ContainsKey(channel))
        {
            Debug.LogError("Allready added a channel for " + channel);
            return;
        }
        effectsByIdentifier.Add(channel, effect);
    }

    public void RemoveEffectObject(string channel)
    {
        if(effectsByIdentifier.ContainsKey(channel))
        {
            effectsByIdentifier.Remove(channel);
        }
    }

    public void ChangeStyle(MessageEffectStyles newType, string channel)
    {
        if(!effectsByIdentifier.ContainsKey(channel))
        {
            return;
        }

        effectsByIdentifier[channel].ChangeStyle(newType);
    }

    public void AnimateFadeIn(string channel)
    {
        if(!effectsByIdentifier.ContainsKey(channel))
        {
            Debug.LogError("no channel for " + channel);
            return;
        }

        effectsByIdentifier[channel].AnimateFadeIn();
    }

    public void TriggerSpecialAnimation(string anim, string channel)
    {
        if(!effectsByIdentifier.ContainsKey(channel))
        {
            Debug.LogError("no channel for " + channel);
            return;
        }

        effectsByIdentifier[channel].TriggerSpecialAnimation(anim);
    }
}
