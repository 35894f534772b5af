/*
 * Drives the game through finished songs and the screens after them, then checks what the result,
 * progress and achievement screens show and what gets saved. Each test boots a fresh game with
 * TestGame.Start. Finish sets the SharedData values the Result scene reads and then opens that
 * scene, while Stars and Ach read back the lit stars and the achievements by requirement type.
 * Some tests set SharedData fields by hand and call SaveNewBestScore or CheckCollectedAchievement
 * directly, without opening any scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Caltevia.Games.MagicPiano;
using Caltevia.MagicPiano.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultTests
{
	/// <summary>
	/// Any Result scene left from an earlier call is destroyed first, and the inputs are set before
	/// ChangeScene, so the new screen is built from this call's rank, note count, score and streak;
	/// the five-second wait comes before any assert reads the screen.
	/// </summary>
	static void Finish(Rank rank, int notes, int score, int streak = 0)
	{
		SSSceneManager.Instance.DestroySceneWithName("Result");
		TestGame.Do("wait 0.1");
		SharedData.Songmodel = SharedData.listsong[0];
		SharedData.rank = rank;
		SharedData.Notessize = notes;
		SharedData.score = score;
		SharedData.noteStreak = streak;
		SceneController.Instance.ChangeScene("Result");
		TestGame.Do("wait 5");
	}

	static int Stars()
	{
		Result r = Result.Instance;
		// Gives 0 to 3, one for each active star object.
		return (r.Star1.activeSelf ? 1 : 0) + (r.Star2.activeSelf ? 1 : 0) + (r.Star3.activeSelf ? 1 : 0);
	}

	static Achievement Ach(RequirementType type)
	{
		// List.Find returns the first achievement with that requirement, or null when none has it,
		// so a missing type surfaces as a NullReferenceException in the caller.
		return AchievementsControler.Instance.GetAch().Find(a => a.Requirement == type);
	}

	[Fact]
	public void FinishedSongShowsScoreStarsMessageSavesBestAndLevelsUp()
	{
		TestGame.Start();
		int ruby = StoreHelper.Instance.GetRubyBalance();
		Finish(Rank.Easy, 50, 155, 25);
		string screen = TestGame.Screen();
		Assert.Contains("Result/score: 155\n", screen);
		Assert.Contains("Result/messg: Excellent\n", screen);
		Assert.Contains("Result/newBestScore: 155\n", screen);
		Assert.Contains("Result/expBonus_text: 30\n", screen);
		// Worked example: the total of 185 is the score 155 plus the bonus 30, and the same 185
		// becomes the saved profile's Exp.
		Assert.Contains("Result/totalEXP_text: 185\n", screen);
		Assert.Equal(3, Stars());
		// Layout of the best-score array, going by the asserts here and below: entries 0 to 2 hold
		// a score per rank and entries 3 to 5 the stars, with Easy at 0 and 3 and Hard at 2 and 5;
		// here Easy has 155 with 3 stars.
		Assert.Equal(new[] { 155, 0, 0, 3, 0, 0 }, SharedData.GetBestScoreInCurrentMod(SharedData.Songmodel.Namesong).BestScore);
		Assert.Equal(185, SharedData.GetUserProfile().Exp);
		Assert.Equal(ruby + 10, StoreHelper.Instance.GetRubyBalance());

		TestGame.Do("tap Result/NewSong");
		Assert.Equal("SongBookScreen", SSSceneManager.Instance.currentScreen);
		// A streak of 25 counts toward the 20-streak achievement but not the 50-streak one.
		Assert.Equal(1, Ach(RequirementType.PlaySongCollected).CollectedRequirementsCount);
		Assert.Equal(1, Ach(RequirementType._20StreaksInASong).CollectedRequirementsCount);
		Assert.Equal(0, Ach(RequirementType._50StreaksInASong).CollectedRequirementsCount);
	}

	[Fact]
	public void StarsAndMessagesAtTheEdges()
	{
		TestGame.Start();
		// Easy, 20 notes: top score 45, a star every 11.25
		var cases = new[] { (11, 0, "Keep Practicing"), (12, 1, "Not Bad"), (33, 2, "Good"), (34, 3, "Perfect"), (60, 3, "Excellent") };
		// Traced with 11.25 per star: 11 is below 11.25 and gives 0 stars, 12 gives 1, 33 stays
		// under 33.75 and gives 2, 34 reaches 3, and 60, past the top of 45, still gives 3 but
		// with its own message.
		foreach (var (score, stars, messg) in cases)
		{
			Finish(Rank.Easy, 20, score);
			Assert.Equal(messg, Result.Instance.messg.text);
			Assert.Equal(stars, Stars());
			Assert.Equal(stars, SharedData.numStar);
		}
		// After the five finishes only the highest, 60 with 3 stars, remains, because a lower
		// score never replaces a best.
		Assert.Equal(new[] { 60, 0, 0, 3, 0, 0 }, SharedData.GetBestScoreInCurrentMod(SharedData.Songmodel.Namesong).BestScore);
		TestGame.Do("tap Result/PlayAgain");
		Assert.Equal("SelectMod", SSSceneManager.Instance.currentScreen);
		// no song owned: SelectMod drops the song book, and Play again then finds none
		TextWriter stderr = Console.Error;
		StringWriter errors = new StringWriter();
		Console.SetError(errors);
		TestGame.Do("wait 2");
		Finish(Rank.Easy, 20, 60);
		TestGame.Do("tap Result/PlayAgain");
		Console.SetError(stderr);
		Assert.Equal("", errors.ToString());
	}

	[Fact]
	public void BestScoreIsKeptPerRankAndOnlyRaised()
	{
		TestGame.Start();
		SharedData.Songmodel = SharedData.listsong[0];
		// Sets the three fields the save reads and returns whether it stored a new best.
		Func<Rank, int, int, bool> save = (rank, score, stars) =>
		{
			SharedData.rank = rank;
			SharedData.score = score;
			SharedData.numStar = stars;
			return SharedData.SaveNewBestScore();
		};
		Assert.True(save(Rank.Easy, 40, 2));
		Assert.True(save(Rank.Hard, 30, 1));
		// An equal score with more stars returns false and keeps Easy's 2 stars, so only a higher
		// score replaces a best.
		Assert.False(save(Rank.Easy, 40, 3));
		Assert.True(save(Rank.Hard, 31, 3));
		Assert.Equal(new[] { 40, 0, 31, 2, 0, 3 }, SharedData.GetBestScoreInCurrentMod(SharedData.Songmodel.Namesong).BestScore);
		// The other song's array stays all zeros, so bests are kept per song.
		Assert.Equal(new int[6], SharedData.GetBestScoreInCurrentMod(SharedData.listsong[1].Namesong).BestScore);
	}

	[Fact]
	public void ProgressScreenShowsLevelAndNextThreshold()
	{
		// The setup runs before Game.Boot, so the profile with 150 Exp is already saved when the
		// game reads it.
		TestGame.Start(true, () =>
		{
			UserProfille p = new UserProfille();
			p.Exp = 150;
			SharedData.SaveUserProfile(p);
		});
		TestGame.Do("tap MainMenu/sideMenu/ProgressScreen");
		string screen = TestGame.Screen();
		// 150 Exp shows as Level 2, with 300 as the next threshold and a 15 reward for reaching
		// it.
		Assert.Contains("ProgressScreen/_levelPlayerTxt: Level 2\n", screen);
		Assert.Contains("ProgressScreen/_expParamaterTxt: 150/300 XP\n", screen);
		Assert.Contains("ProgressScreen/_rubyRewardNextLevelTxt: +15 Coin\n", screen);
		TestGame.Do("tap ProgressScreen/Close");
		Assert.Equal("SongBookScreen", SSSceneManager.Instance.currentScreen);
	}

	[Fact]
	public void AchievementsLoadProgressAfterASongAndAClaimGivesRubies()
	{
		TestGame.Start();
		Assert.Equal(8, AchievementsControler.Instance.GetAch().Count);
		// Even a low Hard score counts as a played song and as a Hard song.
		Finish(Rank.Hard, 20, 10);
		TestGame.Do("tap Result/NewSong");
		TestGame.Do("tap MainMenu/sideMenu/AchievementScreen");
		Assert.Contains("/name: Hard Player\n", TestGame.Screen());
		TestGame.Do("tap AchievementScreen/parentAch/achievement(Clone)");
		Assert.Contains("PopUpAch/lbProgessAch: 1/1\n", TestGame.Screen());
		TestGame.Do("tap PopUpAch/Close");

		int ruby = StoreHelper.Instance.GetRubyBalance();
		// The claim adds 5 rubies, saves First Song as unlocked and removes its claim button, and
		// Hard Player's count of 1 is in the saved profile as well.
		TestGame.Do("tap AchievementScreen/parentAch/achievement(Clone)/claim");
		Assert.Equal(ruby + 5, StoreHelper.Instance.GetRubyBalance());
		Achievement saved = SharedData.GetUserProfile().AchievementsCollection.Find(a => a.Name == "First Song");
		Assert.True(saved.IsUnlocked);
		Assert.Null(GameObject.Find("AchievementScreen/parentAch/achievement(Clone)/claim"));
		Assert.Equal(1, SharedData.GetUserProfile().AchievementsCollection.Find(a => a.Name == "Hard Player").CollectedRequirementsCount);

		// The Completed tab lists the unlocked First Song and leaves out Hard Player, which is not
		// unlocked.
		TestGame.Do("tap AchievementScreen/Completed");
		string screen = TestGame.Screen();
		Assert.Contains("/name: First Song\n", screen);
		Assert.DoesNotContain("/name: Hard Player\n", screen);
	}

	[Fact]
	public void StreakAndStarRequirementsCountOnHardAndNot()
	{
		TestGame.Start();
		Action<Rank, int, int> song = (rank, streak, stars) =>
		{
			SharedData.rank = rank;
			SharedData.noteStreak = streak;
			SharedData.numStar = stars;
			AchievementsControler.Instance.CheckCollectedAchievement();
		};
		// Of the four songs, the three Hard ones give DifficultyHardCollected 3. The Hard streaks
		// of 19, 20 and 49 reach 20 but never 50, so the Hard 50-streak count stays 0, while the
		// Medium streak of 50 counts for the any-song 50-streak achievement.
		song(Rank.Medium, 50, 3);
		song(Rank.Hard, 19, 2);
		song(Rank.Hard, 20, 3);
		song(Rank.Hard, 49, 3);
		var counts = new Dictionary<RequirementType, int> {
			{ RequirementType.PlaySongCollected, 1 }, { RequirementType.DifficultyHardCollected, 3 },
			{ RequirementType._20StreaksInASong, 1 }, { RequirementType._50StreaksInASong, 1 },
			{ RequirementType._20StreaksInHardMod, 1 }, { RequirementType._50StreaksInHardMod, 0 },
			{ RequirementType._3StarInHardMod, 1 }, { RequirementType._3StarInASong, 1 } };
		foreach (var c in counts)
		{
			Assert.Equal(c.Value, Ach(c.Key).CollectedRequirementsCount);
			// Counting progress alone never sets IsUnlocked for any of these types.
			Assert.False(Ach(c.Key).IsUnlocked);
		}
	}

	[Fact]
	public void OfflineStartReadsTheSavedList()
	{
		// The variable is cleared in finally so that later tests do not start offline.
		Environment.SetEnvironmentVariable("UNITY_OFFLINE", "1");
		try
		{
			TestGame.Start(true, () =>
			{
				Achievement a = new Achievement();
				a.Name = "Saved";
				a.NumberOfRequirements = 2;
				a.Requirement = RequirementType.PlaySongCollected;
				AchievementsHelper.SaveAchievement(new List<Achievement> { a });
			});
			SharedData.rank = Rank.Easy;
			AchievementsControler.Instance.CheckCollectedAchievement();
			// Offline, the controller holds only the saved list, and one Easy song raises its
			// count to 1 of 2.
			Assert.Equal("Saved", Assert.Single(AchievementsControler.Instance.GetAch()).Name);
			Assert.Equal(1, AchievementsControler.Instance.GetAch()[0].CollectedRequirementsCount);
			TestGame.Restart();
			// The count is still 1 after the restart, so the progress was written to the saves.
			Assert.Equal(1, Assert.Single(AchievementsControler.Instance.GetAch()).CollectedRequirementsCount);
		}
		finally
		{
			Environment.SetEnvironmentVariable("UNITY_OFFLINE", null);
		}
	}

	[Fact]
	public void BadgeCountsCompleteUnclaimedOnesAndFallsWithAClaim()
	{
		TestGame.Start(true, () =>
		{
			UserProfille p = new UserProfille();
			p.AchievementsCollection = new List<Achievement>();
			// Two entries are complete but not unlocked, one is complete and already unlocked, and
			// Hard Player is at 2 of 3, so the badge should read 2.
			foreach (var (name, n, unlocked) in new[] { ("First Song", 1, false), ("Streak 20", 1, false), ("Streak 50", 1, true), ("Hard Player", 2, false) })
			{
				Achievement a = new Achievement();
				a.Name = name;
				a.CollectedRequirementsCount = n;
				a.NumberOfRequirements = name == "Hard Player" ? 3 : 1;
				a.IsUnlocked = unlocked;
				p.AchievementsCollection.Add(a);
			}
			SharedData.SaveUserProfile(p);
		});
		Text badge = GameObject.Find("MainMenu/_notificationIcon/Count").GetComponent<Text>();
		Assert.Equal("2", badge.text);
		TestGame.Do("tap MainMenu/sideMenu/AchievementScreen");
		// Hard Player's saved 2 reaches the controller's DifficultyHardCollected achievement once
		// the screen opens.
		Assert.Equal(2, Ach(RequirementType.DifficultyHardCollected).CollectedRequirementsCount);
		TestGame.Do("tap AchievementScreen/parentAch/achievement(Clone)/claim");
		Assert.Equal("1", badge.text);
		TestGame.Do("tap MainMenu/sideMenu/SongBookScreen");
		TestGame.Do("tap MainMenu/sideMenu/AchievementScreen");
		// Reopening the screen shows exactly one Claim label, for the one achievement still
		// unclaimed.
		Assert.Single(TestGame.Screen().Split('\n'), line => line.EndsWith("/claim/Label: Claim"));
		TestGame.Do("tap AchievementScreen/parentAch/achievement(Clone)/claim");
		// With no complete, unclaimed achievement left, the badge icon is hidden, and Hard Player
		// at 2 of 3 stays locked.
		Assert.False(SideMenuCtrl.Instance._notificationIcon.activeSelf);
		Assert.False(Ach(RequirementType.DifficultyHardCollected).IsUnlocked);
	}
}
