/*
 * Fills a leaderboard cell from the daily challenge screen's list at idx; the rank shown is idx
 * plus one, and the object is renamed to idx.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollIndexCallback2 : MonoBehaviour
{
	public Text lblRank;
	public Text lblName;
	public Text lblScore;

	void ScrollCellIndex (int idx)
	{
		UserRankDailyChallenge user = DailyChellengeScreen.Instance.listContentLeaderBoard [idx];
		lblRank.text = (idx + 1).ToString ();
		lblName.text = user.playerName;
		lblScore.text = user.score.ToString ();
		gameObject.name = idx.ToString ();
	}
}
