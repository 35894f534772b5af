/*
 * Helpers for files under Unity's Application.persistentDataPath, addressed either by full path or
 * by a folder, file name and extension that getiPhoneDocumentsPath joins into one path. Writers
 * create the parent directory first, while readers and deleters check that the file exists first.
 * The directory listers return null for a missing folder, and GetMySongs also returns null for an
 * empty one. Logging goes through a static switch, and one helper turns millisecond epoch
 * timestamps into local DateTime values.
 */
using System;
using System.IO;
using UnityEngine;
using FullSerializer;

public static class PianoUtils
{
	public static string localDataFolder = "cache";
	public static string folderJson = "ImageProfile";

	static bool turnOn = true;
	
	public static void Log(string str) {
		if (turnOn) {
			Debug.Log(str);
		}
	}
	
	 
	public static byte[] LoadFile(string folder, string filename,string extension)
    {
		string path = getiPhoneDocumentsPath(folder, filename, extension);		
        return LoadFile(path);
    }

    /// <summary>
    /// Returns null instead of throwing when the file is absent.
    /// </summary>
    public static byte[] LoadFile(string path)
    {
        if (File.Exists(path)) {
            return File.ReadAllBytes(path);
        }

        return null;
    }

    public static string SaveFile(string folder, string fileName, string extension, byte[] bytes)
    {
        string path = getiPhoneDocumentsPath(folder, fileName, extension);
        SaveFile(path, bytes);
		return path;
    }
	
    /// <summary>
    /// Creating the directory first lets callers save into folders that do not exist yet, and
    /// WriteAllBytes replaces any existing file.
    /// </summary>
    public static void SaveFile(string path, byte[] bytes)
    {
		Debug.Log(path);
        string folder = System.IO.Path.GetDirectoryName(path);
        if (!Directory.Exists(folder)) {
            Directory.CreateDirectory(folder);
        }

        File.WriteAllBytes(path, bytes);
    }

    public static string getiPhoneDocumentsPath(string folder, string fileName, string extension)
    {
        // Example: folder "cache", fileName "song" and extension "json" give persistentDataPath +
        // "/cache/song.json". An empty folder adds no slash, and an empty fileName drops both the
        // extension and its dot.
        folder += (!folder.Trim().Equals(string.Empty)) ? "/" : string.Empty;
        extension = (!fileName.Trim().Equals(string.Empty)) ? "."+extension : string.Empty;
        return Application.persistentDataPath + "/" + folder + fileName + extension;
    }
	
	public static bool checkFileExited(string folder, string fileName, string extension) {
		string path = getiPhoneDocumentsPath(folder, fileName, extension);
		return File.Exists(path);
	}

    public static void SaveStringToFile(string folder, string fileName, string extension, string s_Line) {
		string path = getiPhoneDocumentsPath(folder, fileName, extension);
		SaveTXTFile(path, s_Line);
	}
	public static void SaveTXTFile(string path, string s_Line)
    {
        // Write file to save path
        string folder = Path.GetDirectoryName(path);
        if (!Directory.Exists(folder))
        {
            Directory.CreateDirectory(folder);
        }

        // StreamWriter replaces any existing file, and each WriteLine ends its text with a line
        // terminator.
        using (StreamWriter outputFile = new StreamWriter(path))
        {
            outputFile.WriteLine(s_Line);
			outputFile.Close();
        }		
    }
	

	public static string[] GetMySongs(string folder) 
	{
        string[] listFile = null;
		string path = Application.persistentDataPath + "/" + folder;
			
		if (Directory.Exists(path)) {
			listFile = Directory.GetFiles(path);
			if (listFile.Length > 0) {
				for (int i = 0; i < listFile.Length; i++) {
					// Keeps only the part after the last separator, so ".../cache/a.txt" becomes
					// "a.txt" and callers get bare file names.
					listFile[i] = listFile[i].Substring(listFile[i].LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
				}
			} else {
				// An empty folder gives null, the same as a missing one.
				listFile = null;
			}
		}

		return listFile;
	}
	
	public static void deleteFile(string file) 
	{
		if (file == null || file.Length == 0) 
		{
            return;
        }		
		if (File.Exists(file)) 
		{
            Debug.Log("Delete file : " + file);
            File.Delete(file);
        }
	}
	public static void deleteFile(string folder, string fileName, string extension) {
		string path = getiPhoneDocumentsPath(folder, fileName, extension);
		deleteFile(path);
	}
	
	public static bool FolderExited(string folderName)
	{
		string path = Application.persistentDataPath + "/" + folderName;
		return Directory.Exists(path);
	}
	
	public static string GetFolderPath(string folderName)
	{
		string path = Application.persistentDataPath + "/" + folderName;
		return path;
	}
	
	public static byte[] GetRandomFileInDirectory(string folder) 
	{
		string path = Application.persistentDataPath + "/" + folder;
		if (!Directory.Exists(path)) return null;
		string[] listFile = Directory.GetFiles(path);
		
        if (listFile.Length == 0)
        {
			return null;
        }
		
		// rand.Next(n) returns an index from 0 to n-1, so every file can be picked and the index
		// stays in range.
		System.Random rand = new System.Random();
        int index = rand.Next(listFile.Length);
		
		return LoadFile(listFile[index]);
	}
	
	public static string[] GetAllFileInDireectory(string folderRequets) 
	{
		string path = Application.persistentDataPath + "/" + folderRequets;
		if (!Directory.Exists(path)) return null;
		return Directory.GetFiles(path);	
	} 
	
	public static DateTime UnixTimeToDateTime(long javaTimeStamp)
    {
        // Java timestamp is millisecods past epoch
        javaTimeStamp = javaTimeStamp / 1000;
        System.DateTime dtDateTime = new DateTime(1970, 1, 1);
        long lTime = javaTimeStamp * 10000000;
        System.DateTime dtDateTimeResult = new DateTime(dtDateTime.Ticks + lTime);

        long system_time_tick;

        DateTime now = DateTime.Now;
        DateTime UTC_now = DateTime.UtcNow;
        // This is the gap between the local and UTC clocks, for example +7 hours as
        // 252,000,000,000 ticks, and it shifts the UTC result into local time. It uses today's
        // offset, not the offset in force at the timestamp.
        system_time_tick = now.Ticks - UTC_now.Ticks;

        dtDateTimeResult = dtDateTimeResult.AddTicks(system_time_tick);

        return dtDateTimeResult;
    }
	
}
