/*
 * Runs the game from text commands. Boot registers the scene builders, loads "Root" and runs one
 * EngineHost frame. Do then takes one line at a time, runs its command and one more frame, and
 * returns the text to print; any exception becomes an "error:" line. The "call" command finds and
 * invokes a public method by reflection through Call, and "screen" lists the scenes and visible
 * texts through ScreenText.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
	public static void Boot()
	{
		Scenes.RegisterAll();
		SceneManager.LoadScene("Root", LoadSceneMode.Single);
		EngineHost.RunFrame();
	}

	public static string Do(string line)
	{
		// The split stops at three parts, so w[2] keeps the rest of the line, spaces included, as
		// the text for "type" or the argument for "call".
		string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
		{
			return "";
		}
		string output = "";
		try
		{
			switch (w[0])
			{
				case "wait":
					// The wait is thirty frames a second, less the frame run after the switch:
					// "wait 1" loops 29 times, and that final frame makes 30.
					for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * 30) - 1; i > 0; i--)
					{
						EngineHost.RunFrame();
						Thread.Sleep(1);
					}
					break;
				case "type":
					InputField field = GameObject.Find(w[1]).GetComponent<InputField>();
					field.text = w.Length > 2 ? w[2] : "";
					field.onEndEdit.Invoke(field.text);
					break;
				case "call":
					output = Call(w[1], w.Length > 2 ? w[2] : null);
					break;
				case "tap":
					string target = string.Join(" ", w.Skip(1));
					GameObject go = GameObject.Find(target);
					if (go == null)
					{
						// When no object has that name, the first button whose child Text reads
						// exactly the target is used instead.
						Button labelled = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.GetComponentInChildren<Text>() != null && b.GetComponentInChildren<Text>().text == target);
						go = labelled != null ? labelled.gameObject : null;
					}
					if (go == null)
					{
						return "no object " + w[1] + "\n";
					}
					Toggle toggle = go.GetComponent<Toggle>();
					if (toggle != null)
					{
						toggle.isOn = true;
					}
					else
					{
						go.GetComponent<Button>().onClick.Invoke();
					}
					break;
				case "touch":
					Input.AddTouch(new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture)));
					break;
				case "key":
					Input.PressKey(Enum.Parse<KeyCode>(w[1]));
					break;
				case "screen":
					output = ScreenText();
					break;
				default:
					return "unknown command " + w[0] + "\n";
			}
			// Unknown commands, a missing tap target and thrown exceptions all leave before this
			// frame.
			EngineHost.RunFrame();
		}
		catch (Exception e)
		{
			// A method run by Call reports its exception wrapped, so the inner exception is the
			// one printed.
			if (e is TargetInvocationException)
			{
				e = e.InnerException;
			}
			output += "error: " + e.GetType().Name + ": " + e.Message + "\n";
		}
		return output;
	}

	static string Call(string target, string arg)
	{
		// The split is at the last dot, so "Caltevia.Games.MagicPiano.MagicPianoGamePlay.PauseTap"
		// gives that full type name and "PauseTap". A target without a dot throws and ends as an
		// error line.
		int dot = target.LastIndexOf('.');
		string name = target.Substring(0, dot);
		Type type = typeof(SSController).Assembly.GetTypes().Concat(typeof(EngineHost).Assembly.GetTypes()).First(t => t.Name == name || t.FullName == name);
		int n = arg == null ? 0 : 1;
		// This picks the first public method of that name with at least n parameters whose later
		// parameters are all optional, so a given argument always fills parameter zero.
		MethodInfo m = type.GetMethods().First(x => x.Name == target.Substring(dot + 1) && x.GetParameters().Length >= n && x.GetParameters().Skip(n).All(p => p.IsOptional));
		// Instance methods run on a loaded object for Unity types, and otherwise on the value of a
		// static "Instance" property.
		object self = m.IsStatic ? null : typeof(UnityEngine.Object).IsAssignableFrom(type) ? UnityEngine.Object.FindObjectOfType(type) : type.GetProperty("Instance").GetValue(null);
		if (!m.IsStatic && self == null)
		{
			return "no active " + type.Name + "\n";
		}
		object[] args = m.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue : null).ToArray();
		if (arg != null)
		{
			Type p = m.GetParameters()[0].ParameterType;
			args[0] = p.IsEnum ? Enum.Parse(p, arg) : Convert.ChangeType(arg, p, CultureInfo.InvariantCulture);
		}
		object result = m.Invoke(self, args);
		return result != null ? result + "\n" : "";
	}

	public static string ScreenText()
	{
		StringBuilder sb = new StringBuilder("scenes:");
		Transform[] roots = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).ToArray();
		// Objects kept with DontDestroyOnLoad are listed under their own root name, and only names
		// of valid scenes are printed.
		foreach (string scene in roots.Select(r => r.gameObject.scene.name == "DontDestroyOnLoad" ? r.name : r.gameObject.scene.name).Distinct())
		{
			if (SceneManager.GetSceneByName(scene).IsValid())
			{
				sb.Append(' ').Append(scene);
			}
		}
		sb.Append('\n');
		foreach (Transform root in roots)
		{
			Texts(root, root.name, sb);
		}
		return sb.ToString();
	}

	static void Texts(Transform t, string path, StringBuilder sb)
	{
		Text text = t.GetComponent<Text>();
		if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
		{
			sb.Append(path).Append(": ").Append(text.text).Append('\n');
		}
		for (int i = 0; i < t.childCount; i++)
		{
			// Inactive children and their subtrees are left out. Each printed line reads like
			// "Setting/Title: Settings".
			if (t.GetChild(i).gameObject.activeSelf)
			{
				Texts(t.GetChild(i), path + "/" + t.GetChild(i).name, sb);
			}
		}
	}
}
