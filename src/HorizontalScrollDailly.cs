/*
 * Fills a daily-challenge card from its model and shows the play button only when play is allowed;
 * tapping the button opens the daily challenge popup with "play" as its data.
 */
using UnityEngine;
using UnityEngine.UI;

public class HorizontalScrollDailly : MonoBehaviour
{
	public Text lblSong;
	public Text lblSinger;
	public Text lblDecription;
	public Text lblReward;
	public GameObject playBtn;

	public void InitUI (int index, DailyChallengeModel model, bool canPlay)
	{
		lblSong.text = model.songName;
		lblSinger.text = model.singer;
		lblDecription.text = model.decription;
		lblReward.text = model.reward.ToString ();
		playBtn.SetActive (canPlay);
	}

	public void PlayBtnTap ()
	{
		SSSceneManager.Instance.PopUp ("PopUpDaillyChallenge", "play");
	}
}
