/// <summary>
/// The visual effect of an incoming message: its style, its fade-in and named special animations.
/// </summary>
public interface I_IncomingMessageEffect
{
    void ChangeStyle(MessageEffectStyles newType);
    void AnimateFadeIn();
    void TriggerSpecialAnimation(string anim);
}
