/*
 * Pause menu that looks up the MagicPianoGamePlay on the "GameRoot" object each time it is
 * enabled. Its buttons either act on the gameplay and close the popup, or leave for the
 * mode-select or song-book scenes.
 */
using System.Collections;
using System.Collections.Generic;
using Caltevia.Games.MagicPiano;
using UnityEngine;
using UnityEngine.UI;

public class PopUpPauseGame : SSController
{
	MagicPianoGamePlay gameplay;

	public override void OnEnable ()
	{
		gameplay = GameObject.Find ("GameRoot").GetComponent<MagicPianoGamePlay> ();
	}

	public void ResumeTap ()
	{
		// Resuming only sets the state back to Playing, then dismisses the popup.
		gameplay.currentState = GameState.Playing;
		SSSceneManager.Instance.Close ();
	}

	public void LearnSongTap ()
	{
		gameplay.LearnThisSong ();
		SSSceneManager.Instance.Close ();	
	}

	public void RestartTap ()
	{
		gameplay.RestartGame ();
		SSSceneManager.Instance.Close ();	
	}

	public void ChangeDifficulty ()
	{
		SceneController.Instance.ChangeScene ("SelectMod",false);
		SSSceneManager.Instance.Close ();
	}

	public void ChangeSongTap ()
	{
		SSSceneManager.Instance.Close ();
		SceneController.Instance.ChangeScene ("SongBookScreen",false);
	}

	IEnumerator UpDateSong ()
	{
		yield return new WaitForSeconds (0.8f);

	}
}
