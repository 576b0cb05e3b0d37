/*
 * Builds a channel's visible history as GameObjects. Init creates a scroll area and adopts its
 * content parent. Messages, decisions, busy texts and encryption areas are then instantiated from
 * ChannelPrefabs and parented either to that content parent or to a loop container. Loop
 * containers and encryption areas are kept in dictionaries keyed by an int loop ID, and
 * GetLoopParent decides where each new item lands. Awake must run before Init or any Add call,
 * since all of them read channelPrefabs. OnNewContentAdded listeners hear true for each message
 * and false for decisions and busy texts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;

[RequireComponent(typeof(ChannelPrefabs))]
public class GUI_ContentManager : MonoBehaviour, I_GUIContentManagerBasics
{
    protected ChannelPrefabs channelPrefabs;
    private Transform contentParent;
    protected string identifier;

    /// <summary>
    /// Starts at 0 and only grows, so the first loop gets ID 1 and IDs are never reused. In
    /// GetLoopParent, -1 stands for this latest ID.
    /// </summary>
    private int lastLoopID;

    private Dictionary<int, ES_Writing> writingIndicatorByID = new Dictionary<int, ES_Writing>();
    /// <summary>
    /// Maps open loop IDs to their containers. An ended loop is removed here, but its container
    /// stays in the hierarchy.
    /// </summary>
    private Dictionary<int, RectTransform> loopTrByID = new Dictionary<int, RectTransform>();
    /// <summary>
    /// At most one encryption area per loop ID. While one is open, AddNewMessage routes messages
    /// into it.
    /// </summary>
    private Dictionary<int, ES_EncryptionArea> decryptAreasByID = new Dictionary<int, ES_EncryptionArea>();

    protected ES_Message.Style currentStyle;


    #region Events
    public event Action<bool> OnNewContentAdded;

    protected void CallOnNewContentAdded(bool value)
    {
        if (OnNewContentAdded != null)
        {
            OnNewContentAdded(value);
        }
    }
    #endregion
    #region Initialization
    void Awake()
    {
        channelPrefabs = GetComponent<ChannelPrefabs>();
    }

    public virtual void Init(Transform contentParent, string identifier)
    {
        this.contentParent = contentParent;
        // GetScrollArea instantiates the scroll area under the given parent, and the field is then
        // replaced so later content lands inside the scroll area.
        IGUIScrollArea scrollArea = GetScrollArea(contentParent);

        // The scroll Area's reference to contentParent might have changed.
        this.contentParent = scrollArea.ContentParent;

        scrollArea.Init(this, identifier);
        this.identifier = identifier;
    }

    protected virtual IGUIScrollArea GetScrollArea(Transform contentParent)
    {
        GameObject scrollAreaGO = Instantiate(channelPrefabs.scrollAreaPrefab);
        scrollAreaGO.transform.SetParent(contentParent, false);
        // Being the first sibling draws it behind any siblings already under the parent.
        scrollAreaGO.transform.SetAsFirstSibling();
        return scrollAreaGO.GetComponent<IGUIScrollArea>();
    }
    #endregion
    #region I_GUIContentManager implementation
    // For addToOutsideContainer
    // Create new Container to start a variable group of Messages and Decisions
    public virtual int StartLoopArea()
    {
        lastLoopID++;
        RectTransform loopTR = Instantiate(channelPrefabs.loopHolderPrefab).GetComponent<RectTransform>();
        loopTR.SetParent(contentParent, false);
        // Dictionary.Add would throw on a duplicate key, which cannot happen while IDs only
        // increase.
        loopTrByID.Add(lastLoopID, loopTR);
        return lastLoopID;
    }

    // For addToOutsideContainer
    // Reset Spawn Parent to content if no new container should be created
    public virtual void EndLoopArea(int loopID)
    {
        // An unknown or already ended ID logs an error and changes nothing.
        if (!loopTrByID.ContainsKey(loopID))
        {
            Debug.LogError("No loop for " + loopID);
            return;
        }

        loopTrByID.Remove(loopID);
    }

    // For addToOutsideContainer
    // Return the container for a new content or the overall content parent
    public virtual RectTransform GetLoopParent(int loopID)
    {
        // Example: loops 1 and 2 are started and 2 is ended. Then -1 resolves to 2, which is gone,
        // so the item goes to the content parent, not to loop 1. With no loop started yet, -1
        // resolves to 0 and also falls back.
        if (loopID == -1)
        {
            loopID = lastLoopID;
        }

        if (loopTrByID.ContainsKey(loopID))
        {
            return loopTrByID[loopID];
        }
        return contentParent.GetComponent<RectTransform>();
    }

    public void StartEncryptionArea(int loopID, int difficulty, System.Action solveCallback)
    {
        // An area already open for this ID is finished and dropped first, so the Add below never
        // meets a duplicate key.
        if (decryptAreasByID.ContainsKey(loopID))
        {
            EndEncryptionArea(loopID);
        }

        GameObject decArea = Instantiate(channelPrefabs.ES_EncryptionArea.gameObject);
        ES_EncryptionArea decryptionArea = decArea.GetComponent<ES_EncryptionArea>();
        decryptionArea.StartNewArea(difficulty, solveCallback);
        decryptionArea.transform.SetParent(GetLoopParent(loopID), false);
        decryptAreasByID.Add(loopID, decryptionArea);
    }

    public void EndEncryptionArea(int loopID)
    {
        if (!decryptAreasByID.ContainsKey(loopID))
        {
            return;
        }

        // Tells the area that writing is over before it is forgotten. Later messages for this ID
        // go back to the loop parent.
        decryptAreasByID[loopID].FinishedWritingArea();
        decryptAreasByID.Remove(loopID);
    }

    public virtual void AddNewMessage(int loopID, Text_Container text, float textDuration)
    {
        // The encrypted prefab is picked only while an area is open under this exact ID. The
        // lookup uses loopID as passed, so unlike GetLoopParent it does not resolve -1 to the
        // latest loop.
        GameObject newMessage = Instantiate(decryptAreasByID.ContainsKey(loopID) ? channelPrefabs.ES_MessageEncrypted.gameObject : channelPrefabs.ES_Message.gameObject);
        newMessage.GetComponent<GUI_TextComponent>().SetText(text);

        // if an encryption area is open, our messages will be spawned in the decryptions area's responsible content holder
        if (!decryptAreasByID.ContainsKey(loopID))
        {
            newMessage.transform.SetParent(GetLoopParent(loopID), false);
        }
        else
        {
            decryptAreasByID[loopID].AddTextfield(newMessage, text);
        }

        newMessage.name = "MSG: " + text.GetText();

        CallOnNewContentAdded(true);
    }

    public virtual void AddNewDecision(int loopID, Text_Localized[] decisions, int alreadyChosen, float time = 0)
    {
        // Replays an earlier decision: no action is attached, and Click_Decision is called at once
        // with the index chosen before.
        AddDecisionIntern(loopID, decisions, null, time).Click_Decision(alreadyChosen);
    }

    public virtual void AddNewDecision(int loopID, Text_Localized[] decisions, System.Action<int> decisionAction, bool addButton, float time = 0)
    {
        AddDecisionIntern(loopID, decisions, decisionAction, time);
    }

    protected IClickable AddDecisionIntern(int loopID, Text_Localized[] decisions, System.Action<int> decisionAction, float time)
    {
        if (Debug_Settings.I.showDetailedDebugLogs)
        {
            Debug.Log("GUI: Adding new Decision with " + decisions.Length + " decisions.");
        }

        GameObject newDecision = Instantiate(channelPrefabs.ES_Decision.gameObject);
        GUI_Decision guiDecision = newDecision.GetComponent<GUI_Decision>();
        guiDecision.Init(decisions, decisionAction, time);
        newDecision.transform.SetParent(GetLoopParent(loopID), false);

        string joinedTexts = string.Empty;
        // Each label is followed by the separator, so options A and B give the name "DEC: A | B |
        // ".
        foreach (Text_Localized decision in decisions)
        {
            joinedTexts += decision.GetText() + " | ";
        }
        newDecision.name = "DEC: " + joinedTexts;

        CallOnNewContentAdded(false);
        return guiDecision;
    }

    public virtual void AddNewDecisionButton(Text_Localized text, UnityAction clickAction)
    {
    }

    public virtual void ChangeMessageStyle(string styleIdentifier)
    {
    }

    public virtual void AddEndIndicator(int loopID)
    {
    }

    public virtual void ToggleWritingIndicator(int loopID, bool enable)
    {
        if (enable)
        {
            // Only the channel identifier is used; the effect manager switches this channel
            // between the message style and silence.
            IncomingMessageEffectManager.I.ChangeStyle(MessageEffectStyles.baseMessage, identifier);
        }
        else
        {
            IncomingMessageEffectManager.I.ChangeStyle(MessageEffectStyles.silence, identifier);
        }
    }

    private void CreateWritingIndicator(int loopID)
    {
        GameObject newWI = Instantiate(channelPrefabs.ES_Writing.gameObject);
        newWI.transform.SetParent(GetLoopParent(loopID), false);
        // Created inactive. Add throws if an indicator already exists for this loop ID.
        newWI.SetActive(false);
        writingIndicatorByID.Add(loopID, newWI.GetComponent<ES_Writing>());
    }

    public virtual void AddBusyText(int loopID)
    {
        GameObject newBT = Instantiate(channelPrefabs.ES_Busy.gameObject);
        newBT.transform.SetParent(GetLoopParent(loopID), false);

        CallOnNewContentAdded(false);
    }


    public virtual void AddConnectionResumedText(int loopID)
    {

    }

    #endregion

    virtual protected void AddSpacing(int loopID)
    {
    }

    #region Treason
    public virtual void ShowTreasonButton(System.Action callback)
    {

    }

    public virtual void HideTreasonButton()
    {
    }
    #endregion

    public virtual void ClearAllStorydata()
    {
        for (int i = 0; i < contentParent.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount and the indices stay
            // stable while the loop runs. After Init, these are the children of the scroll area's
            // content parent.
            Destroy(contentParent.GetChild(i).gameObject);
        }
    }
}
