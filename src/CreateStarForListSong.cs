/*
 * Reads the best score for the song named in nameSong, fills the three star arrays from fixed
 * child paths, and switches on the first N stars for each difficulty using BestScore entries 3, 4
 * and 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateStarForListSong : MonoBehaviour
{
	public GameObject[] starEasy;
	public GameObject[] starMedium;
	public GameObject[] starHard;
	public Text nameSong;
	void Awake ()
	{
		SongBestScore s = SharedData.GetBestScoreInCurrentMod (nameSong.text);
		for (int i = 0;  i <3; i++) {
			// The arrays must already hold three slots; they are filled from child 4, groups 0, 1
			// and 2.
			starEasy[i] = transform.GetChild (4).GetChild (0).GetChild (i).gameObject;
			starMedium[i] = transform.GetChild (4).GetChild (1).GetChild (i).gameObject;
			starHard[i] = transform.GetChild (4).GetChild (2).GetChild (i).gameObject;

		}
		ShowNumberStarInSong (s.BestScore[3], s.BestScore[4], s.BestScore[5]);
	}

	public void ShowNumberStarInSong (int numEasy, int numMedium, int numHard)
	{
		ShowStarInMod (numEasy, starEasy);
		ShowStarInMod (numMedium, starMedium);
		ShowStarInMod (numHard, starHard);
	}

	public void ShowStarInMod (int numStar, GameObject[] mod)
	{
		// Stars are only switched on; zero or a negative count changes nothing.
		if (numStar > 0) {
			for (int i = 0; i < numStar; i++) {
				mod [i].SetActive (true);
			}
		}

	}

}
