/*
 * Wires an existing channel object into the scene. It moves the object under the given parent,
 * binds the scroll area found under its upper text area to the content manager and channel
 * identifier, and adds a writing indicator to its lower text area. The indicator is initialised
 * with the same identifier.
 */
using UnityEngine;
public static class ChannelFactory
{
    public const string CHANNEL1 = "channel_1";

    public static GameObject GetChannel(GameObject channel,string channelIdentifier, Transform channelParent, ChannelPrefabs channelPrefabs, GUI_ContentManager contentManager)
    {
        GameObject lowerArea = channel.transform.FindChild("TextArea/LowerArea").gameObject;
        GameObject upperArea = channel.transform.FindChild("TextArea/UpperArea").gameObject;

        channel.transform.SetParent(channelParent, false);

        // ScrollParent needs to be set before receiving ContentManager.
        IGUIScrollArea scrollArea = upperArea.GetComponentInChildren<IGUIScrollArea>();
        scrollArea.Init(contentManager, channelIdentifier);

        GameObject writingIndicator = GameObject.Instantiate(channelPrefabs.ES_Writing.gameObject);
        writingIndicator.GetComponentInChildren<VoiceVisualizerEffect>().Init(channelIdentifier);
        writingIndicator.transform.SetParent(lowerArea.transform, false);

        // Returns the same object it was given, not a copy.
        return channel;
    }

}
