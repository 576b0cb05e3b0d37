/*
 * Replaces chosen words of a space-split string with one dash per character, keeping the rest as
 * they are.
 */
using System;

public class TextEncrypter
{
    public string DecryptText(string text, params bool[] encrypted)
    {
        string[] words = text.Split(' ');
        string result = string.Empty;
        for (int i = 0; i < words.Length; i++)
        {
            if (i != 0)
            {
                result += " ";
            }
            // Flags repeat by index and true keeps the word: flags (true, false) turn "ab cd ef"
            // into "ab -- ef".
            result += (encrypted[i % encrypted.Length] ? words[i] : this.Encrypt(words[i]));
        }
        return result;
    }

    private string Encrypt(string word)
    {
        string dashes = string.Empty;
        for (int i = 0; i < word.Length; i++)
        {
            dashes += "-";
        }
        return dashes;
    }
}
