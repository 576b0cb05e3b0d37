/*
 * Forwards a channel identifier to whatever single callback is assigned to onNewMessage, doing
 * nothing if none is set.
 */
using System;

public class NewMessageManager
{
    public static readonly NewMessageManager I = new NewMessageManager();

    public Action<string> onNewMessage;

    public void NewMessage(string channelIdentifier)
    {
        if(onNewMessage != null)
        {
            onNewMessage(channelIdentifier);
        }
    }
}
