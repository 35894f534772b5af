/*
 * Lazily created singleton that reads and writes per-song leaderboards, where each song ID names a
 * Parse class of score rows.
 */
using System;
using Parse;
using UnityEngine;

public class ParseManager
{
	static ParseManager instance;

	public static ParseManager Instance {
		get {
			if (instance == null)
				instance = new ParseManager ();
			return instance;
		}
	}

	public void GetPlayerRank (int score, string idsong, Action<bool,string,int> onFinished)
	{
		Loom loom = Loom.Instance;
		// Rank is one more than the count of strictly higher scores, so three higher scores give
		// rank 4 and equal scores share a rank; the result is handed back on the main thread
		// through Loom.
		ParseObject.GetQuery (idsong).WhereGreaterThan ("score", score).CountAsync ().ContinueWith (t => {
			loom.QueueOnMainThread (() => {
				if (t.IsFaulted)
					onFinished (false, "fail rank", 0);
				else
					onFinished (true, "complete rank", t.Result + 1);
			});
		});
	}

	public void UploadScoreInParse (string idsong, int score, string fbID)
	{
		string userName = ParseUser.CurrentUser != null ? ParseUser.CurrentUser ["username"].ToString () : SharedData.GetUserProfile ().UserName;
		ParseObject.GetQuery (idsong).WhereEqualTo ("fbid", fbID).FirstOrDefaultAsync ().ContinueWith (t => {
			if (t.IsFaulted) {
				Debug.Log ("fail upload score");
				return;
			}
			ParseObject player = t.Result;
			if (player == null) {
				player = new ParseObject (idsong);
				player ["fbid"] = fbID;
			} else if (player.Get<int> ("score") >= score) {
				return;
			}
			player ["username"] = userName;
			player ["score"] = score;
			player.SaveAsync ();
		});
	}
}
