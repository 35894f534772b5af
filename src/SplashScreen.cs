/*
 * Shows the splash animation when the app starts and then switches to the Loading scene. Awake
 * initialises ads and DOTween before building the tween sequence and also loads the MainMenu menu.
 * OnEnableFS points the canvas at the shared piano camera.
 */
using DG.Tweening;
using Caltevia.Utils;
using UnityEngine;
using UnityEngine.UI;

public class SplashScreen : SSController
{
	public Image background;

	public Image logo;

	public Canvas m_Canvas;

	public override void OnEnableFS()
	{
		m_Canvas.worldCamera = MagicPiano.Instance.m_camera;
	}

	private void Awake()
	{
		AdHelper.Instance.Initialize();
		DOTween.Init();
		// DOTween.Init runs just before this call, so the sequence below is built on an
		// initialised tween engine.
		ShowSplashScreen(2f, 2f);
		SSSceneManager.Instance.LoadMenu("MainMenu");
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
			androidJavaObject.Call("setUnityText", "This is Unity info.");
	}

	public void ShowSplashScreen(float fadeInDuration, float showDuration)
	{
		Sequence sequence = DOTween.Sequence();
		// The logo fade-in joins the background fade and starts after 80% of fadeInDuration. The
		// view holds for showDuration, then the logo fades out and the Loading scene opens.
		sequence.Append(background.DOFade(1f, fadeInDuration).Play()).Join(logo.DOFade(1f, fadeInDuration).SetDelay(fadeInDuration * 0.8f).Play()).AppendInterval(showDuration)
			.Append(logo.DOFade(0f, fadeInDuration).Play()).OnComplete(delegate
			{
				SceneController.Instance.ChangeScene("Loading", false);
			}).Play();
	}
}
