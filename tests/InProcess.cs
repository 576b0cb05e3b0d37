using System.Reflection;
using UnityEngine;

// For the rule tests that build components in-process: frames of the stand-in engine, and the
// serialized fields a scene would set.
public static class InProcess
{
    public static void Frames(float seconds)
    {
        for (float t = 0f; t < seconds; t += 0.05f) EngineLoop.Tick(0.05f);
    }

    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
