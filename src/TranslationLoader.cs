/*
 * On Awake, looks up the translated text for textIdentifier and falls back to a plain text built
 * from the identifier itself. It then optionally applies a style and that style's upper-case
 * setting, and writes the text into the Text component on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslationLoader : MonoBehaviour
{
    [SerializeField]
    private string textIdentifier;

    private Text_Container text;

    private Text textObj;

	[SerializeField]
	private bool useStyle;
    [SerializeField]
	private ES_Message.MessageStyle style;

    private bool forceUpperCase;

    private void Awake()
    {
        textObj = GetComponent<Text>();

        text = GeneralTranslationHolder.I.GetText(textIdentifier);
		if(text == null)
        	text = new Text_Plain(textIdentifier);

		// Styling is skipped when the Styles singleton is absent, even if useStyle is set.
		if(useStyle && WonderSingleton<Styles>.I != null)
		{
			text.UpperCase = WonderSingleton<Styles>.I.GetStyle(style).upperCase;
			Styles.ApplyStyle(textObj, style);
		}

        text.SetText (textObj);
    }
}
