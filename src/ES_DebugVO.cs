/// <summary>
/// Message data object extended with a start height, a channel element type and an enabled flag.
/// </summary>
public class ES_DebugVO : ES_Message.MessageVO
{
    public float startHeight;
    public ES_ScrollerController.ChannelElementTypes type;

    public bool enabled;
}
