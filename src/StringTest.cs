/*
 * Logs the caller's string after passing it to a method that reassigns its parameter.
 */
using UnityEngine;

public class StringTest : MonoBehaviour {
	void Start () {
		string original = "HALLO";
		ModifyString( original );
		Debug.Log( original );
	}

	/// <summary>
	/// Reassigning the parameter does not change the caller's variable, so Start still logs HALLO.
	/// </summary>
	void ModifyString( string str ) {
		str = "§";
	}

}
