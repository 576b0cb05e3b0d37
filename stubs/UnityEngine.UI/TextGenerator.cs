// Stands in for UnityEngine.TextGenerator and TextGenerationSettings. There are no font files, so
// every character is half the font size wide; text wraps at word breaks (a word wider than the
// line is broken) at the settings' width, and each line is fontSize * lineSpacing high.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct TextGenerationSettings
	{
		public int fontSize;
		public FontStyle fontStyle;
		public float lineSpacing;
		public Vector2 generationExtents;
	}

	public class TextGenerator
	{
		public float GetPreferredHeight(string str, TextGenerationSettings settings)
		{
			float charWidth = settings.fontSize * 0.5f;
			float width = settings.generationExtents.x;
			int lines = 0;
			foreach (string paragraph in (str ?? "").Split('\n'))
				lines += CountLines(paragraph, charWidth, width);
			return lines * settings.fontSize * settings.lineSpacing;
		}

		// Lines one paragraph needs; width <= 0 means no wrapping.
		static int CountLines(string paragraph, float charWidth, float width)
		{
			int perLine = width <= 0 || charWidth <= 0 ? int.MaxValue : Mathf.Max(1, (int)(width / charWidth));
			int lines = 1, used = 0;
			foreach (string word in paragraph.Split(' '))
			{
				int need = used == 0 ? word.Length : used + 1 + word.Length;
				if (need <= perLine) { used = need; continue; }
				if (used > 0) { lines++; used = 0; }
				int rest = word.Length;
				while (rest > perLine) { lines++; rest -= perLine; }
				used = rest;
			}
			return lines;
		}
	}
}
