// Stands in for UnityEngine.UI.Text: the string shown and its font settings. Nothing is drawn;
// cachedTextGenerator measures text by characters (see TextGenerator).
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		[SerializeField] string m_Text = "";
		[SerializeField] Font m_Font;
		[SerializeField] int m_FontSize = 14;
		[SerializeField] FontStyle m_FontStyle = FontStyle.Normal;
		[SerializeField] float m_LineSpacing = 1f;

		[System.NonSerialized] TextGenerator m_TextCache;
		[System.NonSerialized] TextGenerator m_TextCacheForLayout;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get { return m_Font; } set { m_Font = value; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }
		public float lineSpacing { get { return m_LineSpacing; } set { m_LineSpacing = value; } }

		public TextGenerator cachedTextGenerator { get { return m_TextCache ?? (m_TextCache = new TextGenerator()); } }
		public TextGenerator cachedTextGeneratorForLayout { get { return m_TextCacheForLayout ?? (m_TextCacheForLayout = new TextGenerator()); } }

		public TextGenerationSettings GetGenerationSettings(Vector2 extents)
		{
			// Only font size, style, line spacing and extents are filled in; Unity's Text also
			// puts its font, colour, alignment, wrap and overflow settings into the result.
			return new TextGenerationSettings
			{
				fontSize = m_FontSize,
				fontStyle = m_FontStyle,
				lineSpacing = m_LineSpacing,
				generationExtents = extents
			};
		}
	}
}
