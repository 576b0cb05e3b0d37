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
			controller = GameObject.Find( controllerName ).GetComponent<ES_ScrollerController>();
		}


		if( controller == null ) {
			return;
		}

		controller.Jump( index );
	}
}
