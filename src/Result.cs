using Caltevia.Analytics;
using Caltevia.Games.MagicPiano;
using Caltevia.MagicPiano.Store;
using Parse;
using UnityEngine;
using UnityEngine.UI;
using Caltevia.Utils;

/// <summary>
/// Belongs to: Result scene
/// 
/// Head scripts for result scene. Calculate the score, rank, etc
/// </summary>
public class Result : SSController
{	
	/* This is a static variable; as such it belongs to the class and not to any 
     * object instantiated from the class.
     * It's the collection point for all objects that are instantiated from the class. */
	private static Result instance = null;


	public Text score;
	public Text noteStreak;
	public Text nameSong;
	public Text messg;
	public Text newBestScoreTitle;
	public Text newBestScore;
	public Text currentBestScore;

	public Text expBonus_text;
	public Text totalEXP_text;

	public Image progressFill;
	public GameObject Star1;
	public GameObject Star2;
	public GameObject Star3;

	float totalScore;
	float scorePerCirce;
	float currscore;
	float scoreInText;
	int noteSize;
	int i;
    int playerScore;
	AudioSource audioSource;
	public AudioClip auClipMessg;

	bool isComple;
	bool checkNewBestScore;
	int currRank;

	public GameObject buyVIP;
	public Canvas m_Canvas;



	public static Result Instance {
		get {
			/* Because we declared the instance variable as static,
             * it will exist even if an instance of the Main class gets removed from 
             * the Hierarchy */
			if (instance == null) {
				instance = FindObjectOfType<Result> ();
				if (instance == null) {
					Debug.LogWarning ("achievements instance is null");
				}
			}
			return instance;
		}
	}

	public override void OnEnableFS ()
	{
		m_Canvas.worldCamera = MagicPiano.Instance.m_camera;
	}

	void Awake ()
	{
		// Check if instance is already assigned state is another instance already exists in the scene
		if (instance != null && instance != this) {
			// Destroy this instance
			Destroy (this);
			return;
		}
		if (instance == null) {
			// Assign the static object instance variable with the new object created from the class.
			instance = this;
			// Don't destroy the object when we call load scene.
			DontDestroyOnLoad (this);
		}
		ShowHideRemoveAdsBtn ();
	}

	/// <summary>
	/// This function is called when the object becomes enabled and active.
	/// </summary>
	public override void OnEnable ()
	{
		//Get audiosource of gamePlay
		audioSource = GetComponent<AudioSource> ();
		playerScore = SharedData.score;
		currRank = (int)SharedData.rank;
		nameSong.text = SharedData.Songmodel.Namesong;
		currentBestScore.text = SharedData.GetBestScoreInCurrentMod (SharedData.Songmodel.Namesong).BestScore [currRank - 2].ToString ();
		noteSize = SharedData.Notessize;
		progressFill.fillAmount = 0;
		noteStreak.text = SharedData.noteStreak.ToString ();
		if (noteSize >= 50) {
			totalScore = 9 * currRank + 10 * (currRank + 1) + 30 * (currRank + 2) + (noteSize - 49) * (currRank + 3);
		} else if (noteSize >= 30) {
			totalScore = 9 * currRank + 10 * (currRank + 1) + (noteSize - 19) * (currRank + 2);
		} else if (noteSize >= 20) {
			totalScore = 9 * currRank + (noteSize - 9) * (currRank + 1);
		} else if (noteSize >= 9) {
			totalScore = noteSize * currRank;
		}
		totalScore = ((int)totalScore) * 90 / 100;
		if (totalScore < playerScore) {
            totalScore = playerScore;
        }
		scorePerCirce = totalScore / 4;
		if ((int)(playerScore / scorePerCirce) > 3) {
			SharedData.numStar = 3;
		} else {
			SharedData.numStar = (int)(playerScore / scorePerCirce);
		}		
        //update data to sever and local

		UploadDataUserInLocalAndServer ();

	}
	/// <summary>
	/// This function is called when the behaviour becomes disabled.
	/// </summary>
	public override void OnDisable ()
	{
		isComple = false;
		AchievementsControler.Instance.CheckCollectedAchievement ();
	}

	public void ShowHideRemoveAdsBtn ()
	{		
		buyVIP.SetActive (!SharedData.IsPurchasedVIP);
	}

	void Update ()
	{
		
		if (!isComple) {
			
			if (playerScore >= 20) {
				for (int i = 0; i <= playerScore / 20; i++) {
					RunScore ();
				}			
			} else {
				RunScore ();
			}}
	}

	public bool CheckScore (float currscore)
	{
		string a = currscore.ToString ();
		string[] b = a.Split (new char[] { '.' });
		if (b.Length == 1)
			return true;
		else
			return false;
	}

	public void OnBuyVIPButtonClicked ()
	{
		Billing.Purchase ("vip", (bool paid) => {
			if (paid) {
				StoreControl.buyVIP = true;
				ShowHideRemoveAdsBtn ();
			}
		});
	}

	void RunScore ()
	{
		//run scales score
		if (playerScore > 0 && scoreInText < playerScore) {
			scoreInText += 0.25f;
			currscore += 0.25f;
			progressFill.fillAmount = (((currscore * 100) / scorePerCirce) / 100);
			if (currscore == scorePerCirce) {
				currscore = 0;
				i++;
				if (i == 1) {
					progressFill.fillAmount = 0;			
					Star1.SetActive (true);
				} else if (i == 2) {
					progressFill.fillAmount = 0;			
					Star2.SetActive (true);
				} else if (i == 3) {
					progressFill.fillAmount = 0;			
					Star3.SetActive (true);
				}

			}
			//run scale progress water
			if (CheckScore (scoreInText)) {
				score.text = ((int)scoreInText).ToString ();
			}  
		}
		//delay time for progress scales successed
		if (scoreInText >= playerScore || playerScore == 0) {
			if (string.IsNullOrEmpty (messg.text)) {
				audioSource.PlayOneShot (auClipMessg);
				if (playerScore == totalScore) {
					messg.text = "Excellent";
				} else {
					if (i == 3) {
						messg.text = "Perfect";
					} else if (i == 2) {
						messg.text = "Good";
					} else if (i == 1) {
						messg.text = "Not Bad";
					} else if (i == 0) {
						messg.text = "Keep Practicing";
					}
				}

				Invoke ("CheckNewBestScore", 1f);
			}
		}
	}

	public void CheckNewBestScore ()
	{
		
		checkNewBestScore = SharedData.SaveNewBestScore ();
		if (checkNewBestScore) {
			newBestScoreTitle.text = "New Best Scores";
			newBestScore.text = playerScore.ToString ();
			audioSource.PlayOneShot (auClipMessg);
		}
		Invoke ("LoadingAdvertisement", 0.5f);
		
	}

	//_______________________________________________________________________
	public void LoadingAdvertisement ()
	{
		if (!SharedData.IsPurchasedVIP) {
			if (AdHelper.Instance.IsFullScreenAdsAvailable ()) {
				AdHelper.Instance.ShowFullScreenAd (() => {
					isComple = true;
				});
			} else {
				isComple = true;
			}
		} else {
			isComple = true;
		}
	}
	//_________________________________________________________________________
	public void PlayAgainTap ()
	{
		if (isComple) {
			AnalyticsHelper.Instance.LogGameOpened ();
			SceneController.Instance.ChangeScene ("SelectMod");
		}
	}

	public void NewSongTap ()
	{        
		if (isComple) {
			AnalyticsHelper.Instance.LogOpenScene ("SongBookScreen");
            SceneController.Instance.ChangeScene ("SongBookScreen");
        }
    }

	void UploadDataUserInLocalAndServer ()
	{
		int xpInMod = SharedData.GetEXPInMod ();
		int xpBonus = SharedData.GetEXPBonus ();
		expBonus_text.text = xpBonus.ToString ();
		totalEXP_text.text = (xpBonus + xpInMod).ToString ();


		//Get user profile

		UserProfille p = SharedData.GetUserProfile ();
		int xp = p.Exp + xpBonus + xpInMod;
		//if player level up, they will get ruby bonus
		int rubby = 0;
		if ((int)SharedData.getEXPandLevel (p.Exp) < (int)SharedData.getEXPandLevel (xp)) {
			rubby = SharedData.GetRubyBonus ((int)SharedData.getEXPandLevel (xp));
			StoreHelper.Instance.GiveRuby (rubby);
		}
		p.Exp += xpBonus + xpInMod;		

		SharedData.onXpChange = true;
		SharedData.SaveUserProfile (p);

		if (Application.internetReachability != NetworkReachability.NotReachable && ParseUser.CurrentUser != null) {
			Debug.Log ("push userData into server");
			UploadServer (p);
		}
	}

	void UploadServer (UserProfille userProfileUploadServer)
	{
		Debug.Log ("upload connect");
		ParseUser.CurrentUser ["exp"] = userProfileUploadServer.Exp;
		ParseUser.CurrentUser.SaveAsync ();
	}
}
