/*
 * Screen controller that points its canvas at the shared piano camera when enabled and opens the
 * side menu on request.
 */
using UnityEngine;
using UnityEngine.UI;
public class AppScreen : SSController
{
    public Canvas m_Canvas;
    public Sprite androidIcon;
    public Image _TC;
    public Image _PC;
    public Image _TB;
    public Image _CNKD;

	public override void OnEnableFS ()
	{
		m_Canvas.worldCamera = MagicPiano.Instance.m_camera;
	}
     public void ShowMenu()
    {
        SideMenuCtrl.Instance.ShowMenu();
    }

}
