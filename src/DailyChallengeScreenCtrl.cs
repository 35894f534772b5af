/*
 * Pairs a horizontal scroll snap with a set of leaderboard panels so that only the panel at the
 * snapped page index is shown. Start counts the pages under child 0/0, takes as many panels from
 * child 3/0, hides them all and shows the first. Each end-drag event then hides the previous panel
 * and shows the new one.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class DailyChallengeScreenCtrl : MonoBehaviour
{
	HorizontalScrollSnap horizontalScrollSnap;
	int preItemSelected;
	Transform leaderboardParent;
	GameObject[] listLeaderboard;
	/// <summary>
	/// Last page index reported by an end drag; it is 0 until the first drag.
	/// </summary>
	int currScrollSnap;

	static DailyChallengeScreenCtrl instance;

	public static DailyChallengeScreenCtrl Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<DailyChallengeScreenCtrl> ();
				if (instance == null)
					Debug.LogWarning ("achievements instance is null");
			}
			return instance;
		}
	}
	void Start ()
	{
		if (instance != null && instance != this) {
			Destroy (gameObject);
			return;
		}
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (this);
		}
		HorizontalScrollSnap horizontalScrollSnap = transform.GetChild (0).GetComponent<HorizontalScrollSnap> ();
		horizontalScrollSnap.endDragEvent += HandleendDragEvent;

		leaderboardParent = gameObject.transform.GetChild (3).GetChild (0);
		int lenghtList = gameObject.transform.GetChild (0).GetChild (0).childCount;
		listLeaderboard = new GameObject[lenghtList];
		// GetChild throws when there are fewer panels than pages; the catch logs this and keeps
		// the panels assigned so far.
		try {
			for (int i = 0; i < lenghtList; i++) {
				listLeaderboard [i] = leaderboardParent.GetChild (i).gameObject;
				listLeaderboard [i].SetActive (false);
			}
		} catch {
			Debug.LogWarning ("Size of songlist must be equal size of leaderboard list");
		}
		listLeaderboard [0].SetActive (true);
	}



	void HandleendDragEvent (int currentScreen)
	{
		ShowLeaderboard (currentScreen);
	}

	void Update ()
	{
	}

	void ShowLeaderboard (int currentScreen)
	{
		print(currentScreen);
		currScrollSnap = currentScreen;
		// preItemSelected starts at 0, which matches the panel shown in Start; a drag from page 0
		// to page 2 hides 0 and shows 2.
		listLeaderboard [preItemSelected].SetActive (false);
		listLeaderboard [currentScreen].SetActive (true);
		preItemSelected = currentScreen;
	}

	public int GetCurrScrollSnap ()
	{
		return currScrollSnap;
	}

}
