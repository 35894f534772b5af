// Stands in for the Unity engine's Application and PlayerPrefs (a JSON file under persistentDataPath).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string persistentDataPath {
			get {
				var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p))
					p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "MagicPiano");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		/// <summary>
		/// Reachability comes only from the env UNITY_OFFLINE, never from a real network check, and
		/// carrier data is never reported.
		/// </summary>
		public static NetworkReachability internetReachability {
			get { return Environment.GetEnvironmentVariable("UNITY_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static void Quit()
		{
			// Quit only sends OnApplicationQuit to active behaviours, and the host and its frames
			// go on, unlike Unity's Quit, which ends the player.
			EngineHost.SendToAll("OnApplicationQuit");
		}
	}

	// Every change is written at once, so nothing is lost when the host ends.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string prefsFile;

		static PlayerPrefs() { EngineHost.Resetting += () => prefs = null; }

		static Dictionary<string, object> Prefs {
			get {
				var f = Path.Combine(Application.persistentDataPath, "playerprefs.json");
				if (prefs == null || f != prefsFile) {
					prefsFile = f;
					prefs = File.Exists(f) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(f)) : null;
					prefs = prefs ?? new Dictionary<string, object>();
				}
				return prefs;
			}
		}

		static void Set(string key, object value) { Prefs[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Prefs.TryGetValue(key, out var v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue;
		}

		public static void Save() { File.WriteAllText(Path.Combine(Application.persistentDataPath, "playerprefs.json"), JsonConvert.SerializeObject(Prefs)); }
	}
}
