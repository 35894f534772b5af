/*
 * On click, calls setUnityText3 with a fixed string on the current Android activity. The handler
 * is registered on the attached Button in Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class pingfenClick : MonoBehaviour
{
	void Start()
	{
		var button = GetComponent<Button>();
		button.onClick.AddListener(OnClick);
	}

	public void OnClick()
	{
		using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currentActivity = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
			currentActivity.Call("setUnityText3", "This is Unity info.");
	}
}
