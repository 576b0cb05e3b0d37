/*
 * Wraps the legacy WWW class for JSON and binary REST calls. Each request method builds headers
 * from the stored auth entries plus Content-Type and Method, creates the WWW, and runs
 * WaitForRequest as a coroutine on this component, so the component must be active for the request
 * to complete. On success the response text is kept in NetworkResults and the callback runs. On
 * error the result is only logged and the callback never fires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SimpleJSON;
using UnityEngine;

public class RESTNetwork : MonoBehaviour
{
	private Dictionary<string, string> authHeader;

	public string NetworkResults{ get { return networkResults; } }
	private string networkResults;


	/// <summary>
	/// AddComponent does not pass arguments to this constructor, so authHeader can still be null on
	/// an added component; UpdateAuthHeader creates it on demand.
	/// </summary>
	public RESTNetwork(Dictionary<string, string> _authHeader)
	{
		authHeader = _authHeader;
	}


	public void UpdateAuthHeader(string key, string value)
	{
		if(authHeader == null) 
			authHeader = new Dictionary<string, string>();

		// Assigning through the indexer replaces an existing key, so a repeated call with the same
		// key swaps in the new value, such as a refreshed bearer token.
		authHeader[key] = value;
	}

	/// <summary>
	/// Posts a one-field JSON body with a random suffix from 0 to 99 to a fixed bucket URL. Its
	/// callback is empty, so the response is only stored in NetworkResults.
	/// </summary>
	public WWW POSTTest()
	{
		JSONNode body = new JSONClass();
		body["wk_1"] = "test" + UnityEngine.Random.Range(0, 100);
		
		byte[] bodyRaw = Encoding.UTF8.GetBytes(body.ToString());
		
		string url = "https://api.kii.com/api/apps/YOUR_KII_APP_ID/buckets/KOK_PlayerProfile/objects";
		
        WWW www = new WWW(url, bodyRaw, GetHeader("application/binary", "POST"));
		
		StartCoroutine(WaitForRequest(www, (WWW _w) =>
        {
        } ));
		
		return www;
	}

	public WWW GET(string url, Action<WWW> onComplete)
	{
		WWW www = new WWW(url, null, GetHeader("application/json", "GET"));

		StartCoroutine(WaitForRequest(www, onComplete));

		return www;
	}

	public WWW POST(string url, byte[] postData, System.Action<WWW> onComplete)
	{
		
		WWW www = new WWW(url, postData, GetHeader("application/json", "POST"));
		StartCoroutine(WaitForRequest(www, onComplete));
		
		return www;
	}

	public WWW POSTBinary(string url, byte[] data, System.Action<WWW> onComplete)
	{ 
		WWW www = new WWW(url, data, GetHeader("application/binary", "POST"));

		StartCoroutine(WaitForRequest(www, onComplete));

		return www;
	}
	/// <summary>
	/// The request goes out as POST with an X-HTTP-Method-Override header of PUT, which asks the
	/// server to treat it as a PUT.
	/// </summary>
	public WWW PUTBinary(string url, byte[] data, System.Action<WWW> onComplete)
	{ 
		Dictionary<string, string> header = GetHeader("application/binary", "POST");
		header["X-HTTP-Method-Override"] 	= "PUT"; 

		WWW www = new WWW(url, data, header);

		StartCoroutine(WaitForRequest(www, onComplete));
		
		return www;
	}

	private IEnumerator WaitForRequest(WWW www, System.Action<WWW> onComplete) 
	{
		// Yielding the WWW suspends the coroutine until the request finishes.
		yield return www;
		
        if (www.error == null)
        {
			networkResults = www.text;
			onComplete?.Invoke(www);
        }
        else
        {
            // When a request fails, onComplete is skipped, so callers that wait on it get no
            // signal.
            Debug.LogError (www.error + " :: " + www.text);
        }
	}
	
	
	
	/// <summary>
	/// Builds headers from two fixed application keys instead of from authHeader.
	/// </summary>
	private Dictionary<string, string> GetHeaderParse(string contentType, string _method = "POST")
	{
        Dictionary<string, string> headerSet = new Dictionary<string, string>();

		headerSet.Add("X-Parse-Application-Id", "YOUR_PARSE_APPLICATION_ID");
		headerSet.Add("X-Parse-REST-API-Key", 	"YOUR_PARSE_REST_API_KEY");
        headerSet.Add("Content-Type", contentType);
        headerSet.Add("Method", _method);
		return headerSet;

	}
	private Dictionary<string, string> GetHeader(string contentType, string _method = "POST")
	{
		Dictionary<string, string> headerSet = new Dictionary<string, string>();

		// authHeader must already be set, either by the constructor or by UpdateAuthHeader, or
		// this loop throws. Add also throws on a duplicate key, so an auth entry named
		// Content-Type or Method would collide with the two lines below.
		foreach(string key in authHeader.Keys)
		{
			headerSet.Add(key, authHeader[key]);
		}

        headerSet.Add("Content-Type", contentType);
        headerSet.Add("Method", _method);
		return headerSet;
	}
}
