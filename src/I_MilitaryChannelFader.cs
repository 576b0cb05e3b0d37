/// <summary>
/// The military channel's fade target, driven through MilitaryChannelFadeManager.
/// </summary>
public interface I_MilitaryChannelFader
{
    bool IsActive();
    void FadeIn();
    void FadeOut();
}
