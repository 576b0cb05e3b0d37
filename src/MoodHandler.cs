/// <summary>
/// The moods Game_Ambients reads by name, ignoring case, from "mood/&lt;name&gt;" entries.
/// </summary>
public static class MoodHandler
{
    public enum Mood
    {
        none,
        calm,
        joy,
        action,
        sadness,
        fear
    }
}
