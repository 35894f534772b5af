/*
 * Settings screen controller. It points its canvas at the shared camera, asks StoreHelper to
 * restore purchases when the restore button is tapped, and forwards the menu button to
 * SideMenuCtrl.
 */
using UnityEngine;
using UnityEngine.UI;
using Caltevia.MagicPiano.Store;
using Caltevia.Analytics;

/// <summary>
/// Head script for setting scene.
/// </summary>
public class SettingScreenCtrl : SSController
{
	private bool emailIsActive = false;
	public Canvas m_Canvas;
	public Text FbnameTxt;

	public GameObject connectFBObj;

	public override void OnEnableFS ()
	{
		// Runs on OnEnableFS so the canvas renders through MagicPiano's camera.
		m_Canvas.worldCamera = MagicPiano.Instance.m_camera;
	}

	public void RestoreBtnTap ()
	{
		Debug.Log ("restore iventory");
		StoreHelper.RestorePurchases ();
	}


	public void OnButtonClicked (string buttonName)
	{
	}

    public void ShowMenu()
    {
        SideMenuCtrl.Instance.ShowMenu();
    }
}
