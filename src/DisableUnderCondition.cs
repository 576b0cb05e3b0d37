/*
 * On Awake, deactivates its GameObject when the ANDROID flag is set.
 */
using UnityEngine;

public class DisableUnderCondition : MonoBehaviour {
	[SerializeField]
	bool IOS;
	[SerializeField]
	bool ANDROID;
	[SerializeField]
	bool MAC;
	[SerializeField]
	bool WINDOWS;


	void Awake() {
		if( ANDROID ) {
			gameObject.SetActive( false );
		}
	}
}
