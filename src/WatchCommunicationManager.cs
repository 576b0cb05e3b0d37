using UnityEngine;
using System;
using System.Collections.Generic;

public class WatchCommunicationManager : WonderSingleton<WatchCommunicationManager> 
{
	const string ident_ios_save = "ios_save";
    const string ident_watch_save = "watch_save";
    const string ident_options = "ios_options";

	bool init;

    public event Action ReceivingSave = () => {};
    bool requestingSave;

    protected override void AwakeSingleton()
    {
        name = "WatchCommunicationManager";
    }

    void Start()
    {		
        WatchConnectionBridge.StartSession();
		IAPController.I.OnPurchaseOrRestoreSucceeded += SendNewOptionSetup;
        init = true;
    }

    void OnApplicationPause(bool pause)
    {
        SendNewOptionSetup();
    }

    static void SendMessage(string stringIdentifier, string content)
    {
        WatchConnectionBridge.SendMessageToWatch(stringIdentifier, content);
    }


    public void SendNewOptionSetup()
    {
        SendMessage(ident_options, Debug_Settings.I.ToString()); 
        WatchConnectionBridge.SyncOptionsToPushNotifSystem(Debug_Settings.I.ToString()); 
    }

    public void OnCallBack(string message)
    {
        if (message == null) 
        { 
            Debug.LogError("An empty message was sent by xcode"); return; 
        }

        if (requestingSave == true)
        {
            requestingSave = false;
            ReceivingSave();
        }
        Debug.Log("Got New Message from Watch! \n " + message);

        string[] messageArr = new string[] { string.Empty, string.Empty };
        // we trust that the string is structured correctly: stringIdentifier|content
        for (int i = 0; i < message.Length; i++)
        {
            if (message[i] == '|')
            {
                messageArr[0] = message.Remove(i);
                messageArr[1] = message.Substring(i + 1);
                break;
            }
        }
        if (messageArr[0].Equals(ident_watch_save))
        {
            // valid save
            Savegame.GotNewSaveStringFromWatch(messageArr[1]);
        }
    }

    public void SendSavegame(string savegame)
    {
        SendMessage(ident_ios_save, savegame);
    }

    public void SendStoryString(string component)
    {
        WatchConnectionBridge.SendStoryComponentString(component, WatchConnectionBridge.TextTypes.story);
    }

    public void SendItemString(string component)
    {
        WatchConnectionBridge.SendStoryComponentString(component, WatchConnectionBridge.TextTypes.items);
    }

    /// <summary>
    /// Sends the string that contains the identifier for the translation stack
    /// </summary>
    /// <param name="component">Component.</param>
    public void SendLanguageIdentifierComponent(string component)
    {
        WatchConnectionBridge.SendStoryComponentString(component, WatchConnectionBridge.TextTypes.locaIdentifier);
    }

    /// <summary>
    /// Sends a translated string in one language, with name of the language as identifier, such as 'english'
    /// </summary>
    /// <param name="component"></param>
    /// <param name="identifier"></param>
    public void SendLanguageString(string component, string identifier)
    {
        WatchConnectionBridge.SendLanguageComponentString(component, identifier);
    }

    /// <summary>
    /// Calls the message that all story data has been sent to the iWatch and should be reloaded
    /// </summary>
    public void SentAllStrings()
    {
        WatchConnectionBridge.SentAllStoryData();
    }

    /// <summary>
    /// Starts sending the data to the iWatch such as Time, Name, and Message.
    /// </summary>
    /// <param name="currentSave"></param>
    public void StartPushNotificationMessages(string currentSave)
    {
        Debug.Log("Starting to queue Push Notifications for Savegame: " + currentSave);
        WatchConnectionBridge.StartNewNotificationStack(currentSave);
    }

    public void RequestSave()
    {
        requestingSave = true;
        WatchConnectionBridge.RequestSavegame();
    }
}
