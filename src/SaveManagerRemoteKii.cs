/*
 * Saves objects locally and mirrors them to a remote bucket over REST. The constructor attaches a
 * RESTNetwork to the shared manager object, adds the app headers and starts fetching an access
 * token. Only the token setter writes the bearer header, so requests sent before the token arrives
 * go out without it. Save writes the local file first and, when the device is online, creates a
 * remote object and then uploads the serialized bytes as that object's body. Load prefers the
 * local file and stores any remote result locally.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using SimpleJSON;

public class SaveManagerRemoteKii : SaveManager
{

	private const string _ATTR_LOCAL_FILENAME = "localFilename";
	private const string _ATTR_PP_KII_ACCESS_TOKEN = "kok_kii_access_token";

	private SaveManagerLocal 				_localSaver;

	private string							_UUID;
	private RESTNetwork						network;

	private string	_accessToken;
	/// <summary>
	/// Setting the token also replaces the authorization header on the network object, which keeps
	/// the two in step.
	/// </summary>
	private string	AccessToken
	{
		get
		{ return _accessToken; } 
		set
		{
			_accessToken = value;
			network.UpdateAuthHeader("authorization", "Bearer " + value);
		}
	} 
	
	private string _baseClassUrl  = "https://api.kii.com/api/apps/YOUR_KII_APP_ID/";
	
	public SaveManagerRemoteKii(bool _useTemporaryLocalPath)
	{
		GameObject managerContainer = SaveManager.GetManagerContainer();

		_localSaver = new SaveManagerLocal(_useTemporaryLocalPath);

		_UUID = SystemInfo.deviceUniqueIdentifier;

		
		network = managerContainer.AddComponent<RESTNetwork>();
		network.UpdateAuthHeader("X-Kii-AppKey", "YOUR_KII_APP_KEY");
		network.UpdateAuthHeader("X-Kii-AppID", "YOUR_KII_APP_ID");
		
		// Passing true sends the token request in the background, and the constructor returns at
		// once.
		CheckAppAdminToken(true);
	}
	/// <summary>
	/// Uses the in-memory token if present, otherwise a token cached in PlayerPrefs. Failing both,
	/// it requests a new token with the client credentials and caches the result in PlayerPrefs.
	/// </summary>
	private void CheckAppAdminToken(bool _async)
	{
		if(_accessToken != null && _accessToken.Length > 0)
		{	Debug.Log("ALREADY LOADED KII application admin token");
			return;	}

		string storedAccToken = PlayerPrefs.GetString(_ATTR_PP_KII_ACCESS_TOKEN);
		if(storedAccToken != null && storedAccToken.Length > 0)
		{	Debug.Log("USED PlayerPref KII application admin token");
			AccessToken = storedAccToken;
			return;
		}
		
		Debug.Log("CREATE new KII application admin token");

		JSONNode body = new JSONClass();
		body["client_id"]     = "YOUR_KII_CLIENT_ID";
		body["client_secret"] = "YOUR_KII_CLIENT_SECRET";
		byte[] bodyPostData = System.Text.Encoding.UTF8.GetBytes(body.ToString());
		
		System.Action<WWW> requestCompleteWWW = (WWW _www) => 
		{
			AccessToken = (string)JSON.Parse (_www.text)["access_token"];
			PlayerPrefs.SetString(_ATTR_PP_KII_ACCESS_TOKEN, _accessToken);
			Debug.Log("SUCCESS ACCESS-TOKEN KII");
		};
		if(_async)
			network.POST("https://api.kii.com/api/oauth2/token", bodyPostData, requestCompleteWWW);
		else
		{
			WWW syncedWWW = network.POST("https://api.kii.com/api/oauth2/token", bodyPostData, requestCompleteWWW);
			while(true)
			{
				if(syncedWWW.isDone)break;
			}
			
			// On the synchronous path, errors are logged here, and on success requestCompleteWWW
			// is invoked directly.
			if(syncedWWW.error != null)
				Debug.LogError("ERROR ACCESS-TOKEN KII: " + syncedWWW.error + " ## " + syncedWWW.text);
			else
				requestCompleteWWW(syncedWWW);
		}
	}
	#region Save&Load System
	public override T Load<T>(string fileName, string fileExtension = "dat")  
	{
		// A local hit returns without any network use.
		T                localT = _localSaver.Load<T>(fileName, fileExtension);
		if(localT == null)
		{
			T remoteT = LoadRemotely<T>(fileName, fileExtension);
			if(remoteT == null)return null;

			// A remote result is written to the local store, so later loads are served from the
			// file.
			_localSaver.Save(remoteT, fileName, fileExtension);
			return remoteT;
		}
		return localT;	
	}
	
	private T LoadRemotely<T>(string fileName, string fileExtension = "dat") 
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
			return default(T);

		T loadedItem = default(T);
		
		return loadedItem;
	}

	public override void Delete<T>(string fileName, string fileExtension = "dat") 
	{
		// The local copy is removed first; the remote step returns early when the device is
		// offline.
		_localSaver.Delete<T>(fileName, fileExtension);
		DeleteRemotely<T>(fileName, fileExtension);
	}
	
	private void DeleteRemotely<T>(string fileName, string fileExtension = "dat") 
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
			return;
	}
	#endregion


	#region Save-Method




	public override void Save<T>(T classInstance,string fileName, string fileExtension = "dat") 
	{
		// Null instances are ignored, as in the local saver.
		if(classInstance == null)return;

		// Local-Save
		_localSaver.Save(classInstance, fileName, fileExtension);


		
		// When offline, only the local save happens; nothing is queued for later.
		if(Application.internetReachability == NetworkReachability.NotReachable)
			return;

		BinaryFormatter bf = new BinaryFormatter();
		// Serializes in memory with the same formatter type that the local saver uses.
		MemoryStream	ms = new MemoryStream();
		bf.Serialize(ms, classInstance);
		
        byte[] _fileData = ms.ToArray();


		// The first request creates an object holding only the device identifier and the file
		// name; the data itself follows in a second request.
		JSONNode body       = new JSONClass();
		body["deviceUDID"] = _UUID;

		body[_ATTR_LOCAL_FILENAME] = fileName;

		System.Action<WWW> requestCompleteWWW = (WWW _www) => 
		{ 
			// The object ID from the creation response forms the upload path
			// buckets/KOK_PlayerProfile/objects/{id}/body, so the upload starts only after the
			// object has been created.
			string objectID = (string)JSON.Parse (_www.text)["objectID"];

			Debug.Log("SUCCESS OBJECT-ID" + objectID);

			System.Action<WWW> requestCompleteSetFileWWW = (WWW _wwwFile) => 
			{ 
				Debug.Log("SUCCESS OBJECT-FileData" + _wwwFile); 
			};

			network.PUTBinary(_baseClassUrl + "buckets/KOK_PlayerProfile/objects/" + objectID  + "/body"  , _fileData ,requestCompleteSetFileWWW);
		};


		byte[] bodyPostData = System.Text.Encoding.UTF8.GetBytes(body.ToString());

		network.POST(_baseClassUrl + "buckets/KOK_PlayerProfile/objects", bodyPostData,requestCompleteWWW);
	}
	#endregion
}
