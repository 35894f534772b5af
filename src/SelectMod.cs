/*
 * Difficulty and speed picker for the song chosen in SharedData. On enable it clears and redraws
 * the star rows from the saved best scores, then either schedules removal of the song-book scene
 * or flags the song for a content update, depending on the category list. A tap stores rank and
 * speed in SharedData and opens the loading popup.
 */
using Caltevia.Analytics;
using Caltevia.Games.MagicPiano;
using Caltevia.MagicPiano.Store;
using UnityEngine;
using UnityEngine.UI;

public class SelectMod : SSController
{
	
	Rank currRank;

	public Text nameSong;
	public GameObject[] starEasy;
	public GameObject[] starMedium;
	public GameObject[] starHard;
	public ToggleGroup toggleGroup;

	public Canvas m_Canvas;

	public override void OnEnable ()
	{		
		ReStartStar ();
		//set default
		toggleGroup.transform.GetChild (0).GetComponent<Toggle> ().isOn = true;
		string sng = SharedData.Songmodel.Namesong;
		nameSong.text = sng;		

		var temp = SharedData.GetBestScoreInCurrentMod (sng);
		// Indices 3, 4 and 5 of BestScore are read as the star counts for easy, medium and hard.
		ShowNumberStarInSong (temp.BestScore [3], temp.BestScore [4], temp.BestScore [5]);

		if (SongsBook.Instance == null) {
			return;
		}

		// Without the "我的乐曲" category, the song-book scene is destroyed one second later. With it,
		// a copy of the current song is saved and flagged for a content update.
		if (!SongsBook.Instance.listCategory.Contains ("我的乐曲")) {
			Invoke ("Reset", 1f);
		}

		if (SongsBook.Instance.listCategory.Contains ("我的乐曲" )) {			
			SharedData.songForUpdateContent = SharedData.Songmodel.Clone ();
			SharedData.updateContent = true;
		}
	}

	private void Reset(){
		SSSceneManager.Instance.DestroySceneWithName ("SongBookScreen");
	}

	public override void OnEnableFS ()
	{
		m_Canvas.worldCamera = MagicPiano.Instance.m_camera;
	}

	public void SelectModBtnTap (string mod)
	{
		// An unrecognised mode string leaves currRank at its previous value.
		switch (mod) {
			case "Easy":
				currRank = Rank.Easy;
				break;
			case "Medium":
				currRank = Rank.Medium;
				break;
			case "Hard":
				currRank = Rank.Hard;
				break;
		}
		SharedData.rank = currRank;
			string gameSpeed = "slow";
			// Speed is the name of the last active toggle, falling back to "slow". Enum.Parse
			// throws if that name is not a GameSpeed member.
			foreach (var item in toggleGroup.ActiveToggles()) {
				gameSpeed = item.name;
			}
			SharedData.gameSpeed = (GameSpeed)System.Enum.Parse (typeof(GameSpeed), gameSpeed);
			//make pop up wait for load scene master song
			SSSceneManager.Instance.PopUp("LoadingSong");
	}

	public void SongBooksBtn ()
	{
		SceneController.Instance.ChangeScene ("SongBookScreen");
	}
	/// <summary>
	/// Shows the number star in song.
	/// </summary>
	/// <param name="numEasy">Number easy.</param>
	/// <param name="numMedium">Number medium.</param>
	/// <param name="numHard">Number hard.</param>
	public void ShowNumberStarInSong (int numEasy,int numMedium,int numHard)
	{
		// Calls setUnityText4 on the current Android activity obtained from UnityPlayer. The using
		// blocks release both Java references.
		using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currentActivity = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
			currentActivity.Call("setUnityText4", "This is Unity info.");
		ShowStarInMod (numEasy, starEasy);
		ShowStarInMod (numMedium, starMedium);
		ShowStarInMod (numHard, starHard);
	}
	/// <summary>
	/// Shows the star in mod.
	/// </summary>
	/// <param name="numStar">Number star.</param>
	/// <param name="mod">Mod.</param>
	public void ShowStarInMod (int numStar,GameObject[] mod)
	{
		// Activates the first numStar objects of the row, so numStar must not exceed the row
		// length.
		if (numStar > 0) {
			for (int i = 0; i < numStar; i++) {
				mod [i].SetActive (true);
			}
		}	
	}

	private void ReStartStar ()
	{
		// Assumes every star row holds at least three objects.
		for (int i = 0; i < 3; i++) {
			starEasy [i].SetActive (false);
			starMedium [i].SetActive (false);
			starHard [i].SetActive (false);
		}
	}
}
