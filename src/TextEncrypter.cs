/*
 * Replaces chosen words of a space-split string with one dash per character, keeping the rest as
 * they are.
 */
using System;

public class TextEncrypter
{
    public string DecryptText(string text, params bool[] encrypted)
    {
        string[] array = text.Split(new char[]
        {
             ' '
        });
        string str = string.Empty;
        for (int i = 0; i < array.Length; i++)
        {
            if (i != 0)
            {
                str += " ";
            }
            // Flags repeat by index and true keeps the word: flags (true, false) turn "ab cd ef"
            // into "ab -- ef".
            str += (encrypted[i % encrypted.Length] ? array[i] : this.Encrypt(array[i]));
        }
        return str;
    }

    private string Encrypt(string word)
    {
        string text = string.Empty;
        for (int i = 0; i < word.Length; i++)
        {
            text += "-";
        }
        return text;
    }
}
