/*
 * Exercises the daily challenge screen and player ranking against Parse data read from the example
 * JSON file, with the signed-in user set by an environment variable. Each test calls Start to
 * point Parse at that data, then steps frames with Until because Parse answers arrive on other
 * threads. Shows reads the flattened screen text to check what is displayed. Dispose clears the
 * variables and resets the server after every test. Environment variables are process-wide, so
 * this only holds with test parallelization turned off, as AssemblyInfo does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Caltevia.Games.MagicPiano;
using Parse;
using UnityEngine;
using Xunit;

public class DailyTests : IDisposable
{
	/// <summary>
	/// Prefix of the visible leaderboard rows. Rows are numbered from 0 in the path, while the
	/// ranks they show count from 1.
	/// </summary>
	const string Board = "DailyChallengeScreen/leaderBoard/content/";

	/// <summary>
	/// The user value is an fbid and a username split at the colon, "900" and "Me" as the upload
	/// test checks. Null leaves PARSE_USER unset, which gives a signed-out player. CallerFilePath
	/// yields this source file's path, so the data is found beside the tests whatever the working
	/// directory is.
	/// </summary>
	static void Start(string user = "900:Me", [CallerFilePath] string here = "")
	{
		TestGame.Start(true, () =>
		{
			Environment.SetEnvironmentVariable("PARSE_DATA", Path.Combine(Path.GetDirectoryName(here), "..", "example", "dailydata.json"));
			Environment.SetEnvironmentVariable("PARSE_USER", user);
			ParseServer.Reset();
		});
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("PARSE_DATA", null);
		Environment.SetEnvironmentVariable("PARSE_USER", null);
		Environment.SetEnvironmentVariable("UNITY_OFFLINE", null);
		ParseServer.Reset();
	}

	// frames until cond holds: Parse answers come from other threads
	static void Until(Func<bool> cond)
	{
		// Makes at most 3000 tries, each a 1 ms sleep plus one frame. The final Assert turns a
		// timeout into a test failure instead of a silent pass.
		for (int i = 0; i < 3000 && !cond(); i++)
		{
			Thread.Sleep(1);
			EngineHost.RunFrame();
		}
		Assert.True(cond());
	}

	static bool Shows(params string[] lines)
	{
		string s = TestGame.Screen();
		// Appending "\n" makes each expected text match up to a line end, so "lblRank: 1" cannot
		// also match "lblRank: 10".
		return lines.All(l => s.Contains(l + "\n"));
	}

	static void OpenDaily()
	{
		SceneController.Instance.ChangeScene("DailyChallengeScreen");
		// The first row's rank appearing shows that the first page's leaderboard has arrived.
		Until(() => Shows(Board + "0/lblRank: 1"));
	}

	static GameObject Play(int page)
	{
		return GameObject.Find("DailyChallengeScreen/horizontalScrollSnap/Page" + page + "/playBtn");
	}

	static int Score(string table, string fbid)
	{
		// SingleOrDefault gives 0 when the player has no row and throws if the table holds two
		// rows for one fbid.
		return ParseServer.Rows(table).Where(r => (string)r["fbid"] == fbid).Select(r => r.Get<int>("score")).SingleOrDefault();
	}

	[Fact]
	public void ChallengeShowsThreeSongsEachWithItsLeaderboardAndPlayOnlyForTheLastDay()
	{
		Start();
		OpenDaily();
		// Only page 0 has a play button. The other days' pages show their songs and boards but
		// cannot be played, and there is no current-user row before playing.
		Assert.True(Shows("Page0/lblSong: Ode to Joy", "Page1/lblSinger: Traditional", "Page2/lblReward: 10", Board + "0/lblName: Anna", Board + "2/lblRank: 3", Board + "2/lblScore: 10"));
		Assert.NotNull(Play(0));
		Assert.Null(Play(1));
		Assert.Null(Play(2));
		Assert.Null(GameObject.Find("DailyChallengeScreen/currentUser"));
		TestGame.Do("call HorizontalScrollSnap.GoToScreen 1");
		Until(() => Shows(Board + "0/lblName: Binh", Board + "1/lblScore: 21"));
		Assert.DoesNotContain(Board + "2/", TestGame.Screen());
		// without a network a leaderboard fails with the popup and is fetched again later
		Environment.SetEnvironmentVariable("UNITY_OFFLINE", "1");
		TestGame.Do("call HorizontalScrollSnap.GoToScreen 2");
		Until(() => TestGame.Screen().Contains("PopUpFailConnectFB/Message"));
		TestGame.Do("tap PopUpFailConnectFB/OK");
		Environment.SetEnvironmentVariable("UNITY_OFFLINE", null);
		// Leaving page 2 and coming back is what requests the failed board again.
		TestGame.Do("call HorizontalScrollSnap.GoToScreen 1");
		TestGame.Do("call HorizontalScrollSnap.GoToScreen 2");
		Until(() => Shows(Board + "0/lblName: Emil"));
		// and a screen opened without a network stops loading
		TestGame.Do("tap MainMenu/sideMenu/SongBookScreen");
		Environment.SetEnvironmentVariable("UNITY_OFFLINE", "1");
		TestGame.Do("tap MainMenu/sideMenu/DailyChallengeScreen");
		Until(() => TestGame.Screen().Contains("PopUpFailConnectFB/Message"));
		Assert.DoesNotContain("Loading...", TestGame.Screen());
	}

	[Fact]
	public void PlayedChallengeRanksSavesUploadsThenCannotBePlayedAgain()
	{
		Start();
		OpenDaily();
		TestGame.Do("tap DailyChallengeScreen/horizontalScrollSnap/Page0/playBtn");
		Assert.True(Shows("PopUpDaillyChallenge/Yes/Label: Play Now"));
		TestGame.Do("tap PopUpDaillyChallenge/Yes");
		// Yes sets Hard and slow for the challenge. The score is then forced to 30 instead of
		// tapping notes.
		Assert.Equal(Rank.Hard, SharedData.rank);
		Assert.Equal(GameSpeed.slow, SharedData.gameSpeed);
		Until(() => SharedData.Notessize > 0);
		SharedData.score = 30;
		// The four digit labels read 0002, which is rank 2: one stored score is above 30. This
		// matches GetPlayerRank below and the leaderboard's current-user row.
		Until(() => Shows("PlayRankScreen/_scoreTXT0: 0", "PlayRankScreen/_scoreTXT1: 0", "PlayRankScreen/_scoreTXT2: 0", "PlayRankScreen/_scoreTXT3: 2"));
		UserRankDailyChallenge saved = GenericSaveLoad.LoadObjectFromFile<List<UserRankDailyChallenge>>(SharedData.filePlayerRank).Single();
		Assert.Equal("odetojoy", saved.idsong);
		Assert.Equal(30, saved.score);
		// The upload is asynchronous, so the row is awaited rather than read at once.
		Until(() => Score("odetojoy", "900") == 30);
		Assert.Equal("Me", ParseServer.Rows("odetojoy").Single(r => (string)r["fbid"] == "900")["username"]);

		TestGame.Do("tap PlayRankScreen/LeaderBoard");
		Until(() => Shows("DailyChallengeScreen/currentUser/lblRank: 2", "DailyChallengeScreen/currentUser/lblScore: 30"));
		Assert.Null(Play(0));
	}

	[Fact]
	public void PauseOfChallengeOffersExitToSongBook()
	{
		Start();
		OpenDaily();
		DailyChellengeScreen.Instance.PlayBtnTap();
		Until(() => SharedData.Notessize > 0);
		TestGame.Do("tap GameRoot/PauseBtn");
		TestGame.Do("tap PopUpPauseRank/ChangeSong");
		Assert.True(Shows("PopUpDaillyChallenge/Yes/Label: Yes"));
		TestGame.Do("tap PopUpDaillyChallenge/Yes");
		Assert.Equal("SongBookScreen", SSSceneManager.Instance.currentScreen);
		Assert.DoesNotContain("PopUp", TestGame.Screen());
	}

	[Fact]
	public void SwipeOnDailyScreenShowsOnlyThatPagesLeaderboard()
	{
		TestGame.Start();
		TestGame.Do("call SSSceneManager.ShowScreen DailyScreen");
		TestGame.Do("wait 0.1");
		Assert.True(Shows("DailyScreen/board/leaderboards/leaderboard0: Leaderboard 1"));
		TestGame.Do("call HorizontalScrollSnap.GoToScreen 2");
		string s = TestGame.Screen();
		Assert.Contains("leaderboard2: Leaderboard 3", s);
		Assert.DoesNotContain("leaderboard0", s);
		Assert.DoesNotContain("leaderboard1", s);
	}

	[Fact]
	public void RankCountsOnlyHigherScoresAndUploadKeepsTheBest()
	{
		Start();
		int rank = 0;
		// Rank is one plus the number of higher scores. A score of 25 on odetojoy gives 2, and a
		// table with no rows gives 1.
		ParseManager.Instance.GetPlayerRank(25, "odetojoy", (ok, s, r) => rank = r);
		Until(() => rank == 2);
		ParseManager.Instance.GetPlayerRank(99, "nosuchsong", (ok, s, r) => rank = r);
		Until(() => rank == 1);
		ParseManager.Instance.UploadScoreInParse("twinkle", 20, "102");
		ParseManager.Instance.UploadScoreInParse("twinkle", 50, "104");
		Until(() => Score("twinkle", "104") == 50);
		// Waiting for 104 does not prove the earlier upload for 102 has finished, so a short sleep
		// follows. Player 102 keeps its stored 33 rather than the lower 20, and no duplicate row
		// appears.
		Thread.Sleep(50);
		Assert.Equal(33, Score("twinkle", "102"));
		Assert.Equal(2, ParseServer.Rows("twinkle").Count);
	}

	[Fact]
	public void SignedOutPlayerIsRankedAndSavedButUploadsNothing()
	{
		Start(null);
		SharedData.Songmodel = new SongDataModel();
		SharedData.Songmodel.IdStore = "odetojoy";
		SharedData.score = 50;
		SceneController.Instance.ChangeScene("PlayRankScreen", false);
		Until(() => Shows("PlayRankScreen/_scoreTXT2: 0", "PlayRankScreen/_scoreTXT3: 1"));
		Assert.True(FileUtilities.IsFileExist(SharedData.filePlayerRank));
		// A score of 50 beats every row, so the rank is 1 and the save file is written. The table
		// still holds its three rows because nothing is uploaded.
		Assert.Equal(3, ParseServer.Rows("odetojoy").Count);
	}
}
