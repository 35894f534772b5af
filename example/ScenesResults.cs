/*
 * Registers the result, progress and achievement screens and the achievement popup. Each is built
 * from an inactive root, with fields Fill creates and buttons wired to the screen's methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
	static partial void RegisterResults()
	{
		SceneManager.Register("Result", () =>
		{
			Result r = Kit.Root("Result", typeof(AudioSource), typeof(Result)).GetComponent<Result>();
			// buyVIP and the message clip are set before Fill, which keeps them.
			r.buyVIP = Kit.Button(r.gameObject, "BuyVIP", r.OnBuyVIPButtonClicked).gameObject;
			r.auClipMessg = new AudioClip { name = "messg" };
			Kit.Fill(r);
			// The three star objects that Fill created start hidden.
			r.Star1.SetActive(false);
			r.Star2.SetActive(false);
			r.Star3.SetActive(false);
			Kit.Button(r.gameObject, "PlayAgain", r.PlayAgainTap);
			Kit.Button(r.gameObject, "NewSong", r.NewSongTap);
		});
		SceneManager.Register("ProgressScreen", () =>
		{
			Progess p = Kit.Fill(Kit.Root("ProgressScreen", typeof(Progess)).GetComponent<Progess>());
			Kit.Button(p.gameObject, "Close", p.OnCloseBntTap);
		});
		SceneManager.Register("AchievementScreen", () =>
		{
			Achievements a = Kit.Root("AchievementScreen", typeof(Achievements)).GetComponent<Achievements>();
			GameObject cell = Kit.Root("achievement", typeof(Button));
			Kit.Child(Kit.Child(cell, "icon", typeof(Image)), "fill", typeof(Image));
			Kit.Child(cell, "name", typeof(Text));
			// The text's parent is the "claim" child, so the whole claim group starts hidden in
			// the cell.
			Kit.Text(Kit.Child(cell, "claim"), "Label", "Claim").transform.parent.gameObject.SetActive(false);
			// The cell is activated before it becomes the achievement prefab.
			cell.SetActive(true);
			a.achievementPrefab = Kit.Prefab(cell);
			Kit.Fill(a);
			Kit.Button(a.gameObject, "MenuButton", a.Showmenu);
			Kit.Button(a.gameObject, "InProgress", () => a.OnCategoryBtnTap("progess"));
			Kit.Button(a.gameObject, "Completed", () => a.OnCategoryBtnTap("completed"));
		});
		SceneManager.Register("PopUpAch", () =>
		{
			PopUpAch p = Kit.Fill(Kit.Root("PopUpAch", typeof(PopUpAch)).GetComponent<PopUpAch>());
			Kit.Button(p.gameObject, "Close", p.OnCancel);
		});
	}
}
