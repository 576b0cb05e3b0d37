/// <summary>
/// The styles an I_IncomingMessageEffect can switch between through ChangeStyle.
/// </summary>
public enum MessageEffectStyles
{
    baseMessage,
    silence
}
