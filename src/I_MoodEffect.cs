/// <summary>
/// Reacts to each mood that MoodManager passes on.
/// </summary>
public interface I_MoodEffect
{
    void SetMood(MoodHandler.Mood mood);
}
