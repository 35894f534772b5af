/*
 * Registers the builders of the root scene and the splash, loading, main menu, settings and
 * more-apps screens. The root holds the app-wide components. It is the one builder here that
 * activates its object, and it does so only after the camera, first screen and achievement data
 * are set.
 */
using Caltevia.MagicPiano.Store;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Each name becomes a side menu button that passes the same name to OnItemButtonClicked.
	/// </summary>
	static readonly string[] menuItems = { "SongBookScreen", "DailyChallengeScreen", "AchievementScreen", "ProgressScreen", "ChoosePiano", "Setting", "InAppPurchase", "AppScreen" };

	static partial void RegisterFlow()
	{
		SceneManager.Register("Root", () =>
		{
			GameObject root = Kit.Root("Root", typeof(MagicPiano), typeof(SSSceneManager), typeof(StoreHelper), typeof(AchievementsControler));
			root.GetComponent<MagicPiano>().m_camera = Kit.Add<Camera>(root, "Camera");
			// The name set here, "SplashScreen", is one of the builders registered below.
			root.GetComponent<SSSceneManager>().firstScreen = "SplashScreen";
			root.GetComponent<AchievementsControler>().achievementJson = Resources.Load<TextAsset>("achievements");
			root.SetActive(true);
		});
		SceneManager.Register("SplashScreen", () => Kit.Fill(Kit.Root("SplashScreen", typeof(SplashScreen)).GetComponent<SplashScreen>()));
		SceneManager.Register("Loading", () => Kit.Text(Kit.Root("Loading", typeof(DemoLoading)), "Label", "Loading..."));
		SceneManager.Register("MainMenu", () =>
		{
			SideMenuCtrl menu = Kit.Fill(Kit.Root("MainMenu", typeof(SideMenuCtrl)).GetComponent<SideMenuCtrl>());
			menu.sideMenu.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 1280);
			// Fill makes blackShield as a plain object, and the added Button turns a tap on it
			// into OnBlackShieldClicked.
			menu.blackShield.AddComponent<Button>().onClick.AddListener(menu.OnBlackShieldClicked);
			Kit.Text(menu._notificationIcon, "Count");
			foreach (string item in menuItems)
			{
				// The foreach variable is fresh on each pass, so every button's lambda passes its
				// own name.
				Kit.Button(menu.sideMenu.gameObject, item, () => menu.OnItemButtonClicked(item));
			}
		});
		SceneManager.Register("Setting", () =>
		{
			SettingScreenCtrl setting = Kit.Fill(Kit.Root("Setting", typeof(SettingScreenCtrl)).GetComponent<SettingScreenCtrl>());
			Kit.Text(setting.gameObject, "Title", "Settings");
			Kit.Button(setting.gameObject, "MenuButton", setting.ShowMenu);
			Kit.Button(setting.gameObject, "Restore", setting.RestoreBtnTap);
			// These three buttons get their click behaviour from the added component, not from a
			// listener added here.
			Kit.Child(setting, "Rate", typeof(Button), typeof(pingfenClick));
			Kit.Child(setting, "License", typeof(Button), typeof(xukeClicke));
			Kit.Child(setting, "Privacy", typeof(Button), typeof(yisiClicke));
		});
		SceneManager.Register("AppScreen", () =>
		{
			AppScreen app = Kit.Fill(Kit.Root("AppScreen", typeof(AppScreen)).GetComponent<AppScreen>());
			Kit.Text(app.gameObject, "Title", "More Apps");
			Kit.Button(app.gameObject, "MenuButton", app.ShowMenu);
		});
	}
}
