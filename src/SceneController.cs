/*
 * Lazily created back stack over SSSceneManager screens. ChangeScene pushes the screen being left,
 * and CloseScene pops a screen and shows it without pushing. So going from A to B to C and then
 * calling CloseScene shows B, with only A left on the stack.
 */
using System.Collections.Generic;

public class SceneController
{
	static SceneController instance;

	Stack<string> history = new Stack<string>();

	public static SceneController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new SceneController();
			}
			return instance;
		}
	}

	public void ChangeScene(string name, bool addToHistory = true, SSCallBackDelegate onLoaded = null)
	{
		string current = SSSceneManager.Instance.currentScreen;
		if (addToHistory && current != null && current != name)
		{
			history.Push(current);
		}
		SSSceneManager.Instance.ShowScreen(name, onLoaded);
	}

	public void CloseScene()
	{
		if (history.Count > 0)
		{
			SSSceneManager.Instance.ShowScreen(history.Pop());
		}
	}
}
