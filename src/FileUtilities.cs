/*
 * Saves, loads and checks files through PianoUtils and System.IO. A plain name resolves under
 * Application.persistentDataPath, while isAbsolutePath uses the name as given.
 */
using FullSerializer;
using UnityEngine;

public static class FileUtilities
{
	public static fsSerializer JSONSerializer = new fsSerializer();

	public static void SaveFile(byte[] bytes, string name, bool isAbsolutePath = false)
	{
		PianoUtils.SaveFile(isAbsolutePath ? name : GetWritablePath(name), bytes);
	}

	public static byte[] LoadFile(string name, bool isAbsolutePath = false)
	{
		return PianoUtils.LoadFile(isAbsolutePath ? name : GetWritablePath(name));
	}

	public static bool IsFileExist(string name, bool isAbsolutePath = false)
	{
		return System.IO.File.Exists(isAbsolutePath ? name : GetWritablePath(name));
	}

	public static string GetWritablePath(string name)
	{
		// For example, "bestscore" becomes persistentDataPath followed by "/bestscore".
		return Application.persistentDataPath + "/" + name;
	}
}
