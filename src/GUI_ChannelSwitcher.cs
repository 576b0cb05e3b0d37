using System.Collections.Generic;

/// <summary>
/// Knows the scroll areas of the older channel views by channel identifier and reports messages
/// that arrive in a hidden one to NewMessageManager.
/// </summary>
public class GUI_ChannelSwitcher : WonderSingleton<GUI_ChannelSwitcher>
{
    private Dictionary<string, IGUIScrollArea> scrollAreasByChannel = new Dictionary<string, IGUIScrollArea>();

    public void AddNewChannelScrollArea(IGUIScrollArea scrollArea, string identifier)
    {
        scrollAreasByChannel[identifier] = scrollArea;
    }

    public void AddNewOffscreenMessage(string identifier)
    {
        NewMessageManager.I.NewMessage(identifier);
    }
}
