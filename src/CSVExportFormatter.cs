/*
 * Extension that cleans a CSV field. It can strip one pair of surrounding quotes, then turns
 * tripled and doubled quotes into single ones. Example: "a ""b""" becomes a "b".
 */
using System;
using UnityEngine;

public static class CSVExportFormatter
{
	const string QUOTE = "\"";
	const char QUOTECHAR = '"';

	public static string RemoveCSVErrors(this string text, bool quotewrap, bool tripleQuote, bool doubleQuotes)
	{
		if (quotewrap)
		{
			if (text.Length > 1 && text[0].Equals(QUOTECHAR))
			{
				if (text[text.Length - 1].Equals(QUOTECHAR))
				{
					text = text.Remove(0, 1);
					text = text.Remove(text.Length - 1, 1);
				}
			}
		}

		if (tripleQuote)
			text = text.Replace("\"\"\"", QUOTE);

		if (doubleQuotes)
			text = text.Replace("\"\"", QUOTE);

		return text;
	}
}
