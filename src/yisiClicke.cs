/*
 * On Start, attaches a click handler to this object's Button that calls setUntyxuke on the current
 * Android activity with a fixed text argument.
 */
using UnityEngine;
using UnityEngine.UI;

public class yisiClicke : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
	}

    public void OnClick()
    {
        using (AndroidJavaClass activityclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject activity = activityclass.GetStatic<AndroidJavaObject>("currentActivity"))
            activity.Call("setUntyxuke", new object[] { "This is Unity info." });
    }
}
