/// <summary>
/// Turns a text into a scroller container of type ES_Message. The cell height is looked up by style
/// and text; a -1 result makes it generate measurements from the reference width and the message
/// prefab, then look up again. A zero textDuration marks the animation as already started. The
/// upper-case flag is applied before any measurement.
/// </summary>
internal class ES_MessageFactory
{
    private readonly ES_Message message;

    public ES_MessageFactory(ES_Message message)
    {
        this.message = message;
    }

    public ES_ScrollerController.ViewTypeContainer CreateNewMessage(int loopID, ES_Message.Style style, float referenceWidth, Text_Container text, bool animate, float textDuration)
    {
        text.UpperCase = style.upperCase;
        float height = ES_ContentUpdater.GetHeightForTypeAndText(ES_ScrollerController.ChannelElementTypes.Message, style, text.GetText());

        if (height == -1)
        {
            ES_ContentUpdater.GenerateMeasureForMessage(referenceWidth, message);
            height = ES_ContentUpdater.GetHeightForTypeAndText(ES_ScrollerController.ChannelElementTypes.Message, style, text.GetText());
        }

        ES_Message.MessageVO vo = new ES_Message.MessageVO
        {
            loopID = loopID,
            textContainer = text,
            cellHeight = height,
            style = style,
            animate = animate,
            animationDuration = textDuration,
            animationStarted = textDuration == 0
        };

        return new ES_ScrollerController.ViewTypeContainer
        {
            type = typeof(ES_Message),
            vo = vo
        };
    }
}
