/// <summary>
/// Something that can start animating from a given time and stop again.
/// </summary>
public interface IAnimatable
{
    void StartAnimation(float currentTime);
    void StopAnimation();
}
