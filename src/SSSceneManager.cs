/*
 * Shows named scenes that are loaded additively. Each scene is loaded once, cached with its root
 * objects and the first SSController found on a root, and after that only toggled active. One
 * screen is current at a time, popups stack above it and close from the top, and
 * DestroySceneWithName leaves alone the menu scene set by LoadMenu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SSSceneManager : MonoBehaviour
{
	class SceneInfo
	{
		public GameObject[] roots;
		public SSController ctrl;
		public SSCallBackDelegate onDeactive;
	}

	public string firstScreen;

	public string currentScreen;

	string menu;

	Dictionary<string, SceneInfo> scenes = new Dictionary<string, SceneInfo>();

	List<SceneInfo> popups = new List<SceneInfo>();

	public static SSSceneManager Instance
	{
		get;
		private set;
	}

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		ShowScreen(firstScreen);
	}

	SceneInfo Load(string name)
	{
		SceneInfo s;
		if (scenes.TryGetValue(name, out s))
		{
			return s;
		}
		SceneManager.LoadScene(name, LoadSceneMode.Additive);
		s = new SceneInfo();
		s.roots = SceneManager.GetSceneByName(name).GetRootGameObjects();
		foreach (GameObject root in s.roots)
		{
			if (s.ctrl == null)
			{
				s.ctrl = root.GetComponent<SSController>();
			}
		}
		scenes[name] = s;
		if (s.ctrl != null)
		{
			// OnEnableFS runs only on this first load; cached scenes, returned above, skip it.
			s.ctrl.OnEnableFS();
		}
		return s;
	}

	void SetActive(SceneInfo s, bool active)
	{
		foreach (GameObject root in s.roots)
		{
			if (root != null)
			{
				root.SetActive(active);
			}
		}
	}

	public void ShowScreen(string name, SSCallBackDelegate onLoaded = null)
	{
		// Closing every popup first runs their onDeactive callbacks before the screen changes.
		while (popups.Count > 0)
		{
			Close();
		}
		SceneInfo old;
		if (currentScreen != name && currentScreen != null && scenes.TryGetValue(currentScreen, out old))
		{
			SetActive(old, false);
		}
		currentScreen = name;
		SceneInfo s = Load(name);
		SetActive(s, true);
		if (onLoaded != null)
		{
			onLoaded(s.ctrl);
		}
	}

	public void PopUp(string name, object data = null, SSCallBackDelegate onActive = null, SSCallBackDelegate onDeactive = null)
	{
		SceneInfo s = Load(name);
		s.onDeactive = onDeactive;
		// Removing and then adding moves an already open popup to the top instead of listing it
		// twice; its onDeactive callback is replaced.
		popups.Remove(s);
		popups.Add(s);
		if (s.ctrl != null)
		{
			s.ctrl.OnSet(data);
		}
		SetActive(s, true);
		if (onActive != null)
		{
			onActive(s.ctrl);
		}
	}

	public void Close()
	{
		if (popups.Count == 0)
		{
			return;
		}
		SceneInfo s = popups[popups.Count - 1];
		popups.Remove(s);
		SetActive(s, false);
		if (s.onDeactive != null)
		{
			s.onDeactive(s.ctrl);
		}
	}

	public void LoadMenu(string name)
	{
		menu = name;
		SetActive(Load(name), true);
	}

	public void DestroySceneWithName(string name)
	{
		SceneInfo s;
		if (name == menu || !scenes.TryGetValue(name, out s))
		{
			return;
		}
		scenes.Remove(name);
		// A destroyed popup leaves the stack without its onDeactive callback being called.
		popups.Remove(s);
		foreach (GameObject root in s.roots)
		{
			Destroy(root);
		}
		SceneManager.UnloadSceneAsync(name);
	}

	public void Reset()
	{
		// The keys are copied because DestroySceneWithName removes entries; the current screen is
		// destroyed too and then reloaded by ShowScreen.
		foreach (string name in new List<string>(scenes.Keys))
		{
			DestroySceneWithName(name);
		}
		ShowScreen(currentScreen);
	}
}
