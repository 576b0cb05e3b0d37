/*
 * Creates the loop of each channel once and hands it out as I_Game_Loop. channel_1 gets a new
 * Game_Loop that writes into the scene's ES_ScrollerController; channel_2 is the scene's
 * Game_MilitaryTextLoop with its ES_LocationScrollerController. Each loop gets its own
 * Game_Commands over the shared Game_ItemHolder.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUI_LoopFactory : WonderSingleton<GUI_LoopFactory>
{
    [SerializeField]
    private ES_ScrollerController mainChannelController;
    [SerializeField]
    private Transform mainChannelParent;
    [SerializeField]
    private Game_MilitaryTextLoop militaryLoop;
    [SerializeField]
    private ES_LocationScrollerController militaryChannelController;

    private Dictionary<string, I_Game_Loop> loopsByChannel = new Dictionary<string, I_Game_Loop>();

    public I_Game_Loop GetLoopManagerForChannel(Story_Holder channel)
    {
        if (!loopsByChannel.ContainsKey(channel.identifier))
        {
            loopsByChannel.Add(channel.identifier, CreateLoopManager(channel));
        }
        return loopsByChannel[channel.identifier];
    }

    private I_Game_Loop CreateLoopManager(Story_Holder channel)
    {
        switch (channel.identifier)
        {
            case ChannelNames.IDENT_CHANNEL_HANNA:
                mainChannelController.Init(mainChannelParent, channel.identifier);
                Game_Loop loop = gameObject.AddComponent<Game_Loop>();
                loop.Init(channel, mainChannelController, new Game_Commands(Game_ItemHolder.I, channel, mainChannelController), new Game_Ambients());
                return loop;

            case ChannelNames.IDENT_CHANNEL_MILITARY:
                militaryChannelController.Init(channel.identifier);
                militaryLoop.Init(channel, new Game_Commands(Game_ItemHolder.I, channel, militaryChannelController));
                return militaryLoop;

            default:
                Debug.LogError("No loop for channel " + channel.identifier);
                return null;
        }
    }
}
