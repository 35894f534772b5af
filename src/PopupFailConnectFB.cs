/*
 * Popup whose only action, the OK button, closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupFailConnectFB : SSController
{
	public void BntOKTap ()
	{
		SSSceneManager.Instance.Close ();
	}

}
