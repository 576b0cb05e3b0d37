/*
 * Binds text to a Unity UI Text. GUI_TextComponent hands its Text to a Text_Container, and
 * Text_Plain is a container holding a plain string.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class GUI_TextComponent : MonoBehaviour {
	[SerializeField]
	protected 	Text textObj;
	protected Text_Container	textContainer;


	protected LayoutElement layoutElement;

	public string currentText {
		get { return textObj.text; }
	}

	void Awake() {
		layoutElement = GetComponent<LayoutElement>();
	}

	public virtual void SetText( Text_Container text ) {
		// The previous container is released before the new one writes into textObj, so only one
		// container is bound at a time.
		if( textContainer != null ) textContainer.RemoveText();
		text.SetText( textObj );
		textContainer = text;
	}
}


public class Text_Plain : Text_Container {
	string _text = String.Empty;

	public Text_Plain() {}

	public Text_Plain( string text ) {
		_text = text;
	}

	public override string GetText() {
		// Upper-cases the stored string only when the inherited UpperCase flag is set.
		return (UpperCase) ? _text.ToUpper() : _text;
	}

	public void SetText( string text ) {
		_text = text;
	}
}
