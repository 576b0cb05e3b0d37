/*
 * A channel's scroll area and its content parent; GUI_ChannelSwitcher stores these by identifier.
 */
using UnityEngine;

public interface IGUIScrollArea
{
    Transform ContentParent { get; }

    void Init(GUI_ContentManager contentManager, string identifier);
}
