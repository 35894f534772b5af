using Caltevia.Games.MagicPiano;
using UnityEngine;

public class PopupLearnSong : SSController
{
	MagicPianoGamePlay gameplay;
	public GameObject resumeBtn;

	public override void OnEnable ()
	{
		gameplay = GameObject.Find ("GameRoot").GetComponent<MagicPianoGamePlay> ();
		//if game is gameover onl playNow default ko cho resume vi check back note ko nghe
		if (gameplay.currentState == GameState.Finished) {
			resumeBtn.SetActive (false);
		}
	}

	public void ResumeTap ()
	{
		gameplay.currentState = GameState.Playing;
		SSSceneManager.Instance.Close ();
	}

	public void ChooseSongTap ()
	{
		SceneController.Instance.ChangeScene ("SongBookScreen",false);
	}

	public void PlayNowTap ()
	{
		gameplay.RestartGame ();
		SSSceneManager.Instance.Close ();	
	}
}
