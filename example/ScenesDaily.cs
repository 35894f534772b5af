/*
 * Registers the builders of the daily challenge screens, their popup and the rank screen. Each
 * builder makes an inactive root holding the screen's component and assigns the fields that need a
 * particular object. It then lets Kit.Fill create the rest and adds buttons wired to the
 * component's methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static partial class Scenes
{
	static partial void RegisterDaily()
	{
		SceneManager.Register("DailyChallengeScreen", () =>
		{
			DailyChellengeScreen d = Kit.Root("DailyChallengeScreen", typeof(DailyChellengeScreen)).GetComponent<DailyChellengeScreen>();
			// These fields are set before Kit.Fill(d) below, which leaves assigned fields alone.
			d.horizontalScrollSnap = Kit.Add<HorizontalScrollSnap>(d.gameObject, "horizontalScrollSnap");
			d.horizontalSongsDaillyTransfroms = new System.Collections.Generic.List<Transform>();
			for (int i = 0; i < 3; i++)
			{
				// Each page's own fields are filled first. Its playBtn object then gets a Button
				// that calls PlayBtnTap, and its transform joins the page list.
				HorizontalScrollDailly page = Kit.Fill(Kit.Add<HorizontalScrollDailly>(d.horizontalScrollSnap.gameObject, "Page" + i));
				page.playBtn.AddComponent<Button>().onClick.AddListener(page.PlayBtnTap);
				d.horizontalSongsDaillyTransfroms.Add(page.transform);
			}
			d.progressLoading = Kit.Text(d.gameObject, "progressLoading", "Loading...").gameObject;
			// The leaderboard row is built active, filled, sized and made a prefab before Fill
			// runs on the leaderboard, so the leaderboard keeps it as its cellPrefab.
			GameObject row = new GameObject("Row");
			Kit.Fill(row.AddComponent<ScrollIndexCallback2>());
			row.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 60);
			d.loopScrollRectLeaderBoard = Kit.Add<LoopVerticalLeaderBoard>(d.gameObject, "leaderBoard");
			d.loopScrollRectLeaderBoard.cellPrefab = Kit.Prefab(row);
			Kit.Fill(d.loopScrollRectLeaderBoard).GetComponent<RectTransform>().sizeDelta = new Vector2(600, 600);
			d.currUserCtrl = Kit.Fill(Kit.Add<CurrentUserCtrl>(d.gameObject, "currentUser"));
			Kit.Fill(d);
			Kit.Button(d.gameObject, "MenuButton", d.Showmenu);
		});
		SceneManager.Register("PopUpDaillyChallenge", () =>
		{
			PopUpDailly p = Kit.Root("PopUpDaillyChallenge", typeof(PopUpDailly)).GetComponent<PopUpDailly>();
			p.yesBtn = Kit.Add<Button>(p.gameObject, "Yes");
			p.lblYes = Kit.Text(p.yesBtn.gameObject, "Label");
			p.lblNo = Kit.Text(Kit.Button(p.gameObject, "No", p.ClosePopUp).gameObject, "Label");
			Kit.Fill(p);
		});
		SceneManager.Register("PlayRankScreen", () =>
		{
			// Array fields of this screen get four children each instead of three.
			PlayRankScreen p = Kit.Fill(Kit.Root("PlayRankScreen", typeof(PlayRankScreen)).GetComponent<PlayRankScreen>(), 4);
			Kit.Button(p.gameObject, "LeaderBoard", p.GoLeaderBoardBtnTap);
		});
		SceneManager.Register("DailyScreen", () =>
		{
			// This screen gets only plain texts: three page titles, "Song 1" to "Song 3", and
			// three leaderboard labels.
			GameObject root = Kit.Root("DailyScreen", typeof(DailyScreen), typeof(DailyChallengeScreenCtrl));
			GameObject pages = Kit.Child(Kit.Child(root, "scrollSnap", typeof(HorizontalScrollSnap)), "pages");
			Kit.Text(root, "Title", "Daily Challenge");
			Kit.Child(root, "background");
			GameObject boards = Kit.Child(Kit.Child(root, "board"), "leaderboards");
			for (int i = 0; i < 3; i++)
			{
				Kit.Text(pages, "page" + i, "Song " + (i + 1));
				Kit.Text(boards, "leaderboard" + i, "Leaderboard " + (i + 1));
			}
		});
	}
}
