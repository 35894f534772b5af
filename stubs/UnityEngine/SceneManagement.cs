// Stands in for the Unity engine's scene management: scenes are built by code the host registers under each name.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction { }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	internal class SceneData
	{
		internal readonly string name;
		internal bool loaded = true;
		internal SceneData(string name) { this.name = name; }
	}

	public struct Scene
	{
		internal readonly SceneData data;
		internal Scene(SceneData data) { this.data = data; }

		public string name { get { return data?.name; } }
		public bool isLoaded { get { return data != null && data.loaded; } }
		public bool IsValid() { return isLoaded; }
		public GameObject[] GetRootGameObjects() { return EngineHost.Roots(data).ToArray(); }
	}

	public static class SceneManager
	{
		// The host's builder for a scene: every root object made while it runs belongs to that scene.
		public static void Register(string name, Action build) { EngineHost.builders[name] = build; }

		public static Scene GetSceneByName(string name) { return new Scene(EngineHost.scenes.LastOrDefault(s => s.name == name)); }

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (EngineHost.builders.TryGetValue(sceneName, out var build)) EngineHost.Load(sceneName, build, mode);
			else Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			var s = GetSceneByName(sceneName);
			if (!s.isLoaded) return null;
			EngineHost.Unload(s.data);
			return new AsyncOperation();
		}
	}
}
