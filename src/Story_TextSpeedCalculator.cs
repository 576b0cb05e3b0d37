/*
 * Scales text display time with the number of words.
 */
using System;
using UnityEngine;

public static class Story_TextSpeedCalculator
{
    public const float WaitTime = 1f;
    public const float IndicatorDelay = 0.5f;

    public static float GetTextSpeed(string text)
    {
        // "hello world" gives 2+1 = 3, multiplied by Data_Options.TextSpeed.
        var amountOfSpace = text.Split(' ').Length + 1;

        return amountOfSpace*Data_Options.TextSpeed;
    }
}
