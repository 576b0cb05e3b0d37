/*
 * Holds the colour function applied to debug text, currently the green rich-text wrapper.
 */
using System;

public static class Story_DebugInfo
{
    public static Func<string, string> DEBUGINFOCOLOR = StringExtensions.Green;
}
