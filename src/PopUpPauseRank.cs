/*
 * Pause menu for the daily challenge: resume restores the Playing state, while changing song opens
 * the daily popup with "exitdailly", a non-"play" value.
 */
using Caltevia.Games.MagicPiano;
using UnityEngine;

public class PopUpPauseRank : SSController
{
	MagicPianoGamePlay gameplay;

	public override void OnEnable ()
	{
		gameplay = GameObject.Find ("GameRoot").GetComponent<MagicPianoGamePlay> ();

	}
	//返回游戏
	public void ResumeTap ()
	{
		gameplay.currentState = GameState.Playing;
		SSSceneManager.Instance.Close ();
	}

	public void ChangeSongTap ()
	{
		SSSceneManager.Instance.PopUp ("PopUpDaillyChallenge","exitdailly");
	}
}
