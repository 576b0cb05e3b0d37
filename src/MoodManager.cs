/*
 * Passes each mood to every registered I_MoodEffect in the order they were added. It stores no
 * mood, so an effect added later waits for the next SetMood.
 */
using System.Collections.Generic;

public class MoodManager
{
    public static readonly MoodManager I = new MoodManager();

    List<I_MoodEffect> moodEffects = new List<I_MoodEffect>();

    public void AddMoodEffect(I_MoodEffect effect)
    {
        moodEffects.Add(effect);
    }

    public void RemoveMoodEffect(I_MoodEffect effect)
    {
        moodEffects.Remove(effect);
    }

    public void SetMood(MoodHandler.Mood mood)
    {
        // An effect must not add or remove itself here, because changing the list while foreach
        // runs throws.
        foreach (I_MoodEffect effect in moodEffects)
        {
            effect.SetMood(mood);
        }
    }
}
