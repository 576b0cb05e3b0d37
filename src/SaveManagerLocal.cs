/*
 * Stores objects as BinaryFormatter files named fileName.fileExtension, either in the temporary
 * cache path or in the persistent data path; the constructor fixes the choice once. Save
 * overwrites an existing file, Load returns null when the file is absent, and Delete ignores
 * missing files.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class SaveManagerLocal : SaveManager
{
	#region PATHS
	private string 		_persistentPath 		= string.Empty;

	#endregion
	
	public SaveManagerLocal(bool _useTemporaryLocalPath)
	{	
		if(_useTemporaryLocalPath)
		{		
			_persistentPath = Application.temporaryCachePath;
		}
		else
		{			
			_persistentPath = Application.persistentDataPath;
		}
	}

	#region Save&Load System
	public override void Save<T>(T classInstance,string fileName, string fileExtension = "dat") 
	{
		// A null instance returns before File.Create, so an existing save is not replaced by an
		// empty file.
		if(classInstance == null)return;
		
		BinaryFormatter bf = new BinaryFormatter();
		
		FileStream file = File.Create(_persistentPath + "/" + fileName + "." + fileExtension);
		
		try
		{
			bf.Serialize(file, classInstance);
		}
		finally
		{
			// Closing in finally releases the file handle even when Serialize throws.
			file.Close();
		}
	}
	public override T Load<T>(string fileName, string fileExtension = "dat") 
	{
		string filePath = _persistentPath + "/" + fileName + "." + fileExtension;
		
		
		if (!File.Exists(filePath)) return null;
		
		BinaryFormatter bf 	= new BinaryFormatter();
		FileStream file 	= File.Open(filePath, FileMode.Open);
		
		T readInstance		= null;
		try
		{
			// The cast throws if the file holds an object of a different type.
			readInstance 		= (T)bf.Deserialize(file);
		}
		finally
		{
			file.Close();
		}
		
		return readInstance;
	}
	public override void Delete<T>(string fileName, string fileExtension = "dat") 
	{
		string filePath = _persistentPath + "/" + fileName + "." + fileExtension;
		
		if (!File.Exists(filePath))return;
		
		File.Delete(filePath);
	}
	#endregion
}
