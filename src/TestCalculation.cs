/*
 * For each test string, logs the preferred height that the prefab's text settings produce at a
 * width of 420. It then instantiates the prefab with that same text under this transform for
 * comparison.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestCalculation : MonoBehaviour {
	[SerializeField]
	string[] testStrings;
	[SerializeField]
	GUI_TextComponent messagePrefab;


	TextGenerationSettings textSettings;



	void Start () {
		// A height of 0 leaves the vertical extent unconstrained, so only the width limits the
		// measured layout.
		Vector2 generationExtents = new Vector2( 420, 0 );
		Debug.Log( generationExtents );
		Text prefabText = messagePrefab.GetComponentInChildren<Text>();
		textSettings = prefabText.GetGenerationSettings( generationExtents );
		Debug.Log( textSettings );
		for( int i = 0; i < testStrings.Length; i++ ) {
			Debug.Log( prefabText.cachedTextGeneratorForLayout.GetPreferredHeight( testStrings[i], textSettings ) );

			GameObject message = MonoBehaviour.Instantiate( messagePrefab.gameObject );

			Text_Plain plainText = new Text_Plain();
			plainText.SetText( testStrings[i] );
			message.GetComponent<GUI_TextComponent>().SetText( plainText );

			message.transform.SetParent( transform, false );
		}
	}
}
