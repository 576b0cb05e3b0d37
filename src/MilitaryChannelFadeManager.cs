/// <summary>
/// Forwards fades to one I_MilitaryChannelFader. isActive is false while there is no target, and
/// FadeIn and FadeOut need target to be set first.
/// </summary>
public class MilitaryChannelFadeManager
{
    public static readonly MilitaryChannelFadeManager I = new MilitaryChannelFadeManager();

    public I_MilitaryChannelFader target;

    public bool isActive
    {
        get { return target != null && target.IsActive(); }
    }

    public void FadeIn()
    {
        target.FadeIn();
    }

    public void FadeOut()
    {
        target.FadeOut();
    }
}
