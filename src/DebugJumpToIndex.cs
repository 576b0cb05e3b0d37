/*
 * On Jump, looks up the GameObject named by controllerName the first time, caches its
 * ES_ScrollerController, and asks it to scroll to the serialized index. If no controller is found,
 * it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugJumpToIndex : MonoBehaviour {
	[SerializeField]
	int index;

	ES_ScrollerController controller;

	[SerializeField]
	string controllerName = "Controller";

	public void Jump() {
		if( controller == null ) {
			GameObject controllerObject = GameObject.Find( controllerName );
			if( controllerObject != null ) {
				controller = controllerObject.GetComponent<ES_ScrollerController>();
			}
		}


		if( controller == null ) {
			return;
		}

		controller.Jump( index );
	}
}
