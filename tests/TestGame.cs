/*
 * Boots each test on a fresh game: a new temporary save folder, all settable static fields set
 * back to the values first recorded, an optional setup that can write saves before boot, and then
 * a nine-second wait.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class TestGame
{
	static Dictionary<FieldInfo, object> initial;

	public static void Start(bool tutorialDone = true, Action setup = null)
	{
		EngineHost.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "magicpiano-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
		// The values are recorded only once, on the first Start, so each later Start undoes the
		// changes made by earlier tests.
		if (initial == null)
		{
			initial = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(SharedData).Assembly.GetTypes())
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Fields of open generic types cannot be read, and readonly or const fields
					// cannot be set back.
					if (!t.ContainsGenericParameters && !f.IsInitOnly && !f.IsLiteral)
					{
						initial[f] = f.GetValue(null);
					}
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> f in initial)
		{
			f.Key.SetValue(null, f.Value);
		}
		if (tutorialDone)
		{
			PlayerPrefs.SetInt("TutorialComple", 1);
		}
		if (setup != null)
		{
			setup();
		}
		Game.Boot();
		Game.Do("wait 9");
	}

	// The app quits, as the example does at the end of its input, and starts again on its saves.
	public static void Restart()
	{
		Application.Quit();
		string old = Application.persistentDataPath;
		// The setup copies the old saves into the new folder before the boot, so the game starts
		// from them.
		Start(true, () =>
		{
			foreach (string f in Directory.GetFiles(old))
			{
				File.Copy(f, Path.Combine(Application.persistentDataPath, Path.GetFileName(f)), true);
			}
		});
	}

	public static string Do(string line)
	{
		return Game.Do(line);
	}

	public static string Screen()
	{
		return Game.ScreenText();
	}
}
