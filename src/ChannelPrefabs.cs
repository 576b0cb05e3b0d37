/*
 * Holds the prefabs a channel spawns from, each assigned in the inspector and exposed through a
 * read-only property named after its type. GUI_ContentManager requires this component on its own
 * object and instantiates from these properties.
 */
using UnityEngine;

public class ChannelPrefabs : MonoBehaviour
{
    [SerializeField]
    private ES_Message messagePrefab;
    [SerializeField]
    private ES_Spacing spacingPrefab;
    [SerializeField]
    private ES_MessageEncrypted messageEncryptedPrefab;
    [SerializeField]
    private ES_Decision_Button decisionButtonPrefab;
    [SerializeField]
    private ES_Decision_Button_Timer decisionButtonTimedPrefab;
    /// <summary>
    /// ChannelFactory and GUI_ContentManager both instantiate this prefab for writing indicators.
    /// </summary>
    [SerializeField]
    private ES_Writing writingPrefab;
    /// <summary>
    /// The busy text reuses the plain message component type, so ES_Busy hands out an ES_Message
    /// prefab that is instantiated like any message.
    /// </summary>
    [SerializeField]
    private ES_Message busyPrefab;
    [SerializeField]
    private ES_EncryptionArea encryptionAreaPrefab;

    public ES_Message ES_Message
    {
        get { return messagePrefab; }
    }

    public ES_Spacing ES_Spacing
    {
        get { return spacingPrefab; }
    }

    public ES_MessageEncrypted ES_MessageEncrypted
    {
        get { return messageEncryptedPrefab; }
    }

    public ES_Decision ES_Decision
    {
        get { return null; }
    }

    public ES_Decision_Button ES_Decision_Button
    {
        get { return decisionButtonPrefab; }
    }

    public ES_Decision_Button_Timer ES_Decision_Button_Timer
    {
        get { return decisionButtonTimedPrefab; }
    }

    public ES_Writing ES_Writing
    {
        get { return writingPrefab; }
    }

    public ES_Message ES_Busy
    {
        get { return busyPrefab; }
    }

    public ES_EncryptionArea ES_EncryptionArea
    {
        get { return encryptionAreaPrefab; }
    }

    public GameObject scrollAreaPrefab
    {
        get { return null; }
    }

    public GameObject loopHolderPrefab
    {
        get { return null; }
    }

    public GameObject payWallPrefab
    {
        get { return null; }
    }
}
