/*
 * One edge row: its translation key, its line number inside the block (0 is the option, 1.. the
 * messages) and the translated text. A row without a key keeps an empty text.
 */
public class Story_Line : Story_BaseElement
{
	public string identifier;
	public int blockLine;
	public Text_Localized text = new Text_Localized();
}
