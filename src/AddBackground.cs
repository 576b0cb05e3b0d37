using UnityEngine;
	
public class AddBackground : MonoBehaviour
{
	private bool added = false;

	[SerializeField]
	private string backgroundNameAndroid = "Background_Android";
	[SerializeField]
	private string backgroundNameIOS = "Background_iOS";

	private void Awake()
	{
		Add ();
	}

	public void Add()
	{
		if (added) {
			return;
		}
		added = true;

		#if UNITY_ANDROID || UNITY_EDITOR
		GameObject backgroundGO = Instantiate (Resources.Load<GameObject> ("MainChannel/" + backgroundNameAndroid));
		#elif UNITY_IPHONE
		GameObject backgroundGO = Instantiate (Resources.Load<GameObject>("MainChannel/" + backgroundNameIOS));
		#endif
		backgroundGO.transform.SetParent (transform, false);
		backgroundGO.transform.localPosition = Vector3.zero;
		backgroundGO.transform.SetSiblingIndex (0);
	}
}
