/*
 * Checks screen navigation through SSSceneManager and SceneController. It covers the start path
 * through the tutorial or the song book, opening each screen from the side menu, the popup stack,
 * and reuse of loaded scenes. Every test starts a fresh game with TestGame.Start and asserts on
 * currentScreen, found objects and the screen text.
 */
using Caltevia.MagicPiano.Store;
using UnityEngine;
using Xunit;

public class FlowTests
{
	static string Current()
	{
		return SSSceneManager.Instance.currentScreen;
	}

	[Fact]
	public void StartGoesToTutorialUntilItIsDoneThenToSongBook()
	{
		// With false the game starts in the tutorial, while the default start used below lands in
		// the song book. Eight songs, new-songs version 2 and 50 rubies make up the starting data.
		TestGame.Start(false);
		Assert.Equal("Tutorial", Current());
		Assert.Equal(8, SharedData.listsong.Count);
		Assert.Equal(2, SharedData.versionNewSongs);
		Assert.Equal(50, StoreHelper.Instance.GetRubyBalance());
		Assert.NotNull(SideMenuCtrl.Instance);
		Assert.Null(Object.FindObjectOfType<SplashScreen>());

		TestGame.Start();
		Assert.Equal("SongBookScreen", Current());
		// The first line of the screen dump names the current screen.
		Assert.Contains("SongBookScreen", TestGame.Screen().Split('\n')[0]);
	}

	[Fact]
	public void SideMenuOpensItsScreens()
	{
		TestGame.Start();
		TestGame.Do("call SideMenuCtrl.ShowMenu");
		// Opening the menu raises the black shield and fires the "show" trigger. Choosing an item
		// hides both, and the song book object is gone once Setting is shown.
		Assert.True(SideMenuCtrl.Instance.blackShield.activeSelf);
		Assert.Equal("show", SideMenuCtrl.Instance.menuAnm.lastTrigger);

		TestGame.Do("tap MainMenu/sideMenu/Setting");
		Assert.Equal("Setting", Current());
		Assert.False(SideMenuCtrl.Instance.blackShield.activeSelf);
		Assert.Equal("hide", SideMenuCtrl.Instance.menuAnm.lastTrigger);
		Assert.Contains("Setting/Title: Settings", TestGame.Screen());
		Assert.Null(Object.FindObjectOfType<SongsBook>());
		foreach (string item in new[] { "SongBookScreen", "DailyChallengeScreen", "AchievementScreen", "ProgressScreen", "ChoosePiano", "InAppPurchase", "AppScreen" })
		{
			TestGame.Do("tap MainMenu/sideMenu/" + item);
			Assert.Equal(item, Current());
		}
	}

	[Fact]
	public void SmallScreensOpenTheMenuAndPopupsClose()
	{
		TestGame.Start();
		TestGame.Do("tap MainMenu/sideMenu/AppScreen");
		Assert.Contains("AppScreen/Title: More Apps", TestGame.Screen());
		TestGame.Do("tap AppScreen/MenuButton");
		Assert.True(SideMenuCtrl.Instance.blackShield.activeSelf);

		SSSceneManager.Instance.PopUp("PopUpFailConnectFB");
		Assert.NotNull(Object.FindObjectOfType<PopupFailConnectFB>());
		TestGame.Do("call PopupFailConnectFB.BntOKTap");
		Assert.Null(Object.FindObjectOfType<PopupFailConnectFB>());
		Assert.NotNull(Object.FindObjectOfType<AppScreen>());
	}

	[Fact]
	public void PopupsStackGetTheirDataAndCloseTopFirst()
	{
		TestGame.Start();
		int closed = 0;
		SSSceneManager.Instance.PopUp("PopUpFailConnectFB");
		// The callback runs when this popup closes, and the counter shows it fires exactly once.
		SSSceneManager.Instance.PopUp("PopUpRestore", "2 restored", null, c => closed++);
		Assert.Contains(": 2 restored", TestGame.Screen());

		SSSceneManager.Instance.Close();
		Assert.Equal(1, closed);
		Assert.Null(Object.FindObjectOfType<PopUpRestore>());
		Assert.NotNull(Object.FindObjectOfType<PopupFailConnectFB>());
		// Two Closes are made with one popup left. The extra Close does not leave the song book,
		// which stays loaded.
		SSSceneManager.Instance.Close();
		SSSceneManager.Instance.Close();
		Assert.Null(Object.FindObjectOfType<PopupFailConnectFB>());
		Assert.NotNull(Object.FindObjectOfType<SongsBook>());

		SSSceneManager.Instance.PopUp("PopUpFailConnectFB");
		// Changing scene drops any popup still open.
		SceneController.Instance.ChangeScene("Setting");
		Assert.Null(Object.FindObjectOfType<PopupFailConnectFB>());
	}

	[Fact]
	public void DestroyedSceneLoadsAfreshAndItsSingletonIsFoundAnew()
	{
		TestGame.Start();
		SongsBook first = SongsBook.Instance;
		SceneController.Instance.ChangeScene("Setting");
		SettingScreenCtrl setting = Object.FindObjectOfType<SettingScreenCtrl>();
		SSSceneManager.Instance.DestroySceneWithName("SongBookScreen");
		TestGame.Do("wait 0.1");
		// Unity's overloaded == reports a destroyed object as null even though the C# reference is
		// not null, so Assert.Null would not pass here. The wait lets the deferred destroy take
		// place.
		Assert.True(first == null);

		SceneController.Instance.ChangeScene("SongBookScreen");
		Assert.True(SongsBook.Instance != null && SongsBook.Instance != first);
		Assert.Equal(8, SongsBook.Instance.firstListSongs.Count);
		SceneController.Instance.ChangeScene("Setting");
		// Setting was not destroyed, so the same instance is reused on return.
		Assert.Same(setting, Object.FindObjectOfType<SettingScreenCtrl>());
	}

	[Fact]
	public void CloseSceneReturnsToTheRememberedScreen()
	{
		TestGame.Start();
		SceneController.Instance.ChangeScene("Setting");
		SceneController.Instance.ChangeScene("AppScreen", false);
		// Close returns to SongBookScreen, not to Setting, which was shown just before AppScreen.
		// A second Close, with nothing to go back to, stays there.
		SceneController.Instance.CloseScene();
		Assert.Equal("SongBookScreen", Current());
		Assert.NotNull(Object.FindObjectOfType<SongsBook>());
		Assert.Null(Object.FindObjectOfType<AppScreen>());
		SceneController.Instance.CloseScene();
		Assert.Equal("SongBookScreen", Current());
	}
}
