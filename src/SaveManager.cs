/*
 * Base class for save backends, with a lazily created shared instance. GetInstance always builds a
 * local saver that uses the persistent data path. GetManagerContainer finds or creates a single
 * GameObject named SaveManager, marks it to survive scene loads, and caches it for subclasses that
 * attach components to it.
 */
using UnityEngine;

public abstract class SaveManager
{
	//managment
	const string		 		MANAGERNAME			= "SaveManager";
	private static SaveManager	_INSTANCE;

	//data
	static GameObject			managerObject			= null;

	//methods
	protected static GameObject GetManagerContainer()
	{
		if(managerObject != null)
			return managerObject;

		managerObject = GameObject.Find(MANAGERNAME);
		if(managerObject == null)managerObject = new GameObject(MANAGERNAME);
		MonoBehaviour.DontDestroyOnLoad(managerObject);
		return managerObject;
	}
	public static SaveManager GetInstance()
	{
		if(_INSTANCE != null)
			return _INSTANCE;

		_INSTANCE = new SaveManagerLocal(false);
		return _INSTANCE;
	}
	
	public abstract void Save<T>(T classInstance,string fileName, string fileExtension = "dat") where T : class;
	public abstract T Load<T>(string fileName, string fileExtension = "dat") where T : class;
	public abstract void Delete<T>(string fileName, string fileExtension = "dat") where T : class;
}
