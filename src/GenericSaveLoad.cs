/*
 * Converts objects to and from JSON text with FullSerializer, through the serializer held by
 * FileUtilities, and stores that text as UTF-8 bytes in files. SaveObjectToFile writes what
 * LoadObjectFromFile reads back. AddObjectToFile builds on both: it treats a file as a JSON list
 * and rewrites the whole list on each append.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class GenericSaveLoad {
    
	/// <summary>
	/// Null data writes nothing, so an existing file keeps its previous contents.
	/// </summary>
	public static void SaveObjectToFile<T>(T data, string fileName ) {
		if (data != null) {
			FullSerializer.fsData serializedData;
			FileUtilities.JSONSerializer.TrySerialize<T>(data, out serializedData);
			string json = serializedData.ToString();
			FileUtilities.SaveFile(UTF8Encoding.UTF8.GetBytes(json), fileName, false);
			
		}
	}
	
	public static string ParseObjectToJson<T>(T data) {
		string json = null;
		if (data != null) {
			FullSerializer.fsData serializedData;
			FileUtilities.JSONSerializer.TrySerialize<T>(data, out serializedData);
			json = serializedData.ToString();
			
		}
		return json;
	}

	public static T ParseJsonToObject<T>(string json) {
		T loadedData = default(T);
					
		FullSerializer.fsData fsLoadedData = FullSerializer.fsJsonParser.Parse(json);
		FileUtilities.JSONSerializer.TryDeserialize(fsLoadedData, ref loadedData); 
		return loadedData;
	}

	public static T LoadObjectFromFile<T>( string fileName ) {
		T loadedData = default (T);
		byte[] byteData = FileUtilities.LoadFile( fileName, false);					
		// When no bytes come back, the caller gets default(T) rather than an exception.
		if (byteData == null) {		
			return loadedData;
		}		
		string json  = UTF8Encoding.UTF8.GetString(byteData);
		
		

		FullSerializer.fsData data = FullSerializer.fsJsonParser.Parse(json);
		// A failed deserialize is only logged, and the default or partly filled value is still
		// returned.
		if (FileUtilities.JSONSerializer.TryDeserialize(data, ref loadedData).Failed)
		{
			Debug.Log("WTF! fail to deserialize?");
		}

	    return loadedData;
	}
	
	public static void AddObjectToFile<T>( T data, string fileName) 
	{		
		List<T> allData = new List<T>();
		// Without an existing file the list starts empty, so the first append writes a one-element
		// list.
		if(FileUtilities.IsFileExist(fileName, false)) 
		{
			allData = LoadObjectFromFile<List<T>>(fileName) ?? new List<T>();
		}
		allData.Add(data);
		SaveObjectToFile<List<T>>(allData, fileName);
	}
	
}
