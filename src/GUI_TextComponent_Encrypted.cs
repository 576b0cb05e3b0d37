/*
 * Text component that shows its text through TextEncrypter with a lock array and decrypts it again
 * whenever the text container changes.
 */
using UnityEngine;

public class GUI_TextComponent_Encrypted : GUI_TextComponent
{
	[SerializeField] private bool[] locks = new bool[1];

	TextEncrypter encrypter = new TextEncrypter();

	public void UpdateDecryption(params bool[] encrypted)
	{
		// Replaces the locks without refreshing the display; the new value shows at the next text
		// change.
		locks = encrypted;
	}

	public override void SetText(Text_Container text)
	{
		base.SetText(text);
		textObj.text = encrypter.DecryptText(textContainer.GetText(), locks);
		text.OnTextChanged += () => textObj.text = encrypter.DecryptText(text.GetText(), locks);
	}
}
