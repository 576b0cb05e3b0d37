/*
 * String helpers for parsing semicolon-separated story rows.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Story_StringReadingHelper
{
    /// <summary>
    /// Returns the text before the first unescaped ';' and removes that text and the delimiter from
    /// row. A backslash is dropped and makes the next character literal: a\;b;c returns a;b and
    /// leaves c in row. With no delimiter, or with one at the very end, row becomes empty.
    /// </summary>
    public static string CutOffSubstring(ref string row)
    {
        int pos = 0;

        string toReturn = string.Empty;
        
        bool escapeNext = false;
        while (pos < row.Length && (row[pos] != ';' || escapeNext))
        {
            if (escapeNext)
            {
                escapeNext = false;
            }
            else if (row[pos] == '\\')
            {
                escapeNext = true;
                pos++;
                continue;
            }
            
            toReturn += row[pos];
            pos++;
        }

        if (row.Length <= pos + 1)
        {
            row = string.Empty;
        }
        else
        {
            row = row.Remove(0, pos + 1);   
        }
        return toReturn;
    }

    public static string ExceptBlanks(string str)
    {
        // Removes every whitespace character, including inner spaces, tabs and newlines.
        StringBuilder builder = new StringBuilder(str.Length);
        for (var i = 0; i < str.Length; ++i)
        {
            var currentChar = str[i];
            if (!char.IsWhiteSpace(currentChar))
            {
                builder.Append(currentChar);
            }
        }
        return builder.ToString();
    }
}
