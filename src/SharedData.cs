/*
 * Game-wide static state for the current song, mode and results. Its helpers save the user profile
 * and per-song best scores through GenericSaveLoad, and return fresh defaults when nothing is
 * stored. The best-score helpers reload the file on each call, and GetRubyBonus reloads its JSON
 * table from Resources each time.
 */
using System.Collections.Generic;
using Caltevia.Games.MagicPiano;
using UnityEngine;

public static class SharedData
{
	public static SongDataModel Songmodel;
	public static List<SongDataModel> listsong;
	public static int versionStore;
	public static int versionNewSongs;
	public static Rank rank = Rank.Hard;
	public static GameSpeed gameSpeed = GameSpeed.slow;
	public static int noteStreak;
	public static int numStar;
	public static int score;
	public static int Notessize;
	public static bool playRank;
	public static bool learnSong;
	public static bool tutorial = true;
	public static byte[] midiSong;
	public static int indexSongUpdate;
	public static SongDataModel songForUpdateContent;
	public static bool updateContent;
	public static bool onXpChange;
	public static string currentPianoName = "Grand Piano";
	public static UserProfille tempUserProfile;
	public static string filePlayerRank = "playerrank";
	public static string userInLocal = "userprofile";
	const string fileBestScore = "bestscore";

	public static bool IsPurchasedVIP
	{
		get { return StoreControl.buyVIP; }
	}

	public static UserProfille GetUserProfile()
	{
		UserProfille p = GenericSaveLoad.LoadObjectFromFile<UserProfille>(userInLocal);
		return p != null ? p : new UserProfille();
	}

	public static void SaveUserProfile(UserProfille p)
	{
		GenericSaveLoad.SaveObjectToFile(p, userInLocal);
	}

	static SongBestScoreData LoadBestScores()
	{
		SongBestScoreData data = GenericSaveLoad.LoadObjectFromFile<SongBestScoreData>(fileBestScore);
		if (data == null)
		{
			data = new SongBestScoreData();
		}
		if (data.pointSongsLocal == null)
		{
			data.pointSongsLocal = new List<SongBestScore>();
		}
		return data;
	}

	public static SongBestScore GetBestScoreInCurrentMod(string song)
	{
		SongBestScore s = LoadBestScores().pointSongsLocal.Find(b => b.mySong == song);
		if (s == null)
		{
			s = new SongBestScore();
			s.mySong = song;
			// Six slots per song: for a rank value r, the score sits at r-2 and the stars at r+1,
			// so r must be 2 to 4 to stay in range.
			s.bestScore = new int[6];
		}
		return s;
	}

	public static bool SaveNewBestScore()
	{
		SongBestScoreData data = LoadBestScores();
		SongBestScore s = data.pointSongsLocal.Find(b => b.mySong == Songmodel.Namesong);
		if (s == null)
		{
			s = GetBestScoreInCurrentMod(Songmodel.Namesong);
			data.pointSongsLocal.Add(s);
		}
		int r = (int)rank;
		// Only a strictly higher score is saved; with rank cast to 3, the score goes to slot 1 and
		// the stars to slot 4.
		if (score <= s.bestScore[r - 2])
		{
			return false;
		}
		s.bestScore[r - 2] = score;
		s.bestScore[r + 1] = numStar;
		GenericSaveLoad.SaveObjectToFile(data, fileBestScore);
		return true;
	}

	public static float getEXPandLevel(int exp)
	{
		int level = 1;
		// Level L is reached at 50*L*(L-1) EXP: 0 gives level 1, 100 gives 2, 299 is still 2, and
		// 300 gives 3.
		while (50 * (level + 1) * level <= exp)
		{
			level++;
		}
		return level;
	}

	public static int GetEXPInMod()
	{
		return score;
	}

	public static int GetEXPBonus()
	{
		return 10 * numStar;
	}

	public static int GetRubyBonus(int level)
	{
		TextAsset table = Resources.Load<TextAsset>("rubybonus");
		if (table == null)
		{
			return 0;
		}
		// A missing resource, or a level absent from the table, gives a bonus of 0.
		RubyBonusInLevel bonus = GenericSaveLoad.ParseJsonToObject<List<RubyBonusInLevel>>(table.text).Find(b => b.level == level);
		return bonus != null ? bonus.rubyBonus : 0;
	}
}
