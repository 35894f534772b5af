/*
 * Fills the rank, name and score labels from a daily-challenge user and shows or hides the whole
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentUserCtrl : MonoBehaviour
{
	public Text lblRank;
	public Text lblName;
	public Text lblScore;

	public void InitUI (UserRankDailyChallenge user)
	{
		lblRank.text = user.rank.ToString ();
		lblName.text = user.playerName;
		lblScore.text = user.score.ToString ();
	}

	public void EnableCurrPlayer (bool enable)
	{
		gameObject.SetActive (enable);
	}
}
