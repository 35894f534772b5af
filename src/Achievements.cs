/*
 * Builds a grid of achievement cells from the list held by AchievementsControler and lets the
 * player claim finished ones. OnEnable reloads that list, rebuilds the grid and then shows the
 * in-progress tab. InitUI recycles the previous cells and destroys the textures and sprites it
 * made before spawning new ones. CategoryAchievement switches cells between the locked and
 * unlocked tabs, recounts claimable items into notificationNumber and sets the grid height. A
 * claim marks the achievement unlocked, rewards it, saves the shared list and reports the lower
 * count through onShowNotification.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Parse;
using UnityEngine.Events;
using System;

public class Achievements : SSController
{
	public GameObject achievementPrefab;
	public Transform parentAch;
	public bool test;
	public RectTransform tableGirld;
	/// <summary>
	/// Maps each achievement to its spawned cell; it is recreated on every InitUI, so
	/// CategoryAchievement only sees cells from the latest build.
	/// </summary>
	Dictionary<Achievement, GameObject> DicAchievementObj;
	/// <summary>
	/// Number of achievements whose requirements are met but that are not yet unlocked;
	/// CategoryAchievement recounts it from zero and each claim lowers it by one.
	/// </summary>
	int notificationNumber;
	public static Action<int> onShowNotification;

	static Achievements instance;
	#region
	public Canvas m_Canvas;
	public GameObject completeIMG;
	public GameObject processIMG;

	/// <summary>
	/// achObjs keeps spawned cells so they can be recycled; icons keeps each runtime Texture2D and
	/// Sprite so the next rebuild can destroy them.
	/// </summary>
	List<GameObject> achObjs = new List<GameObject> ();
	List<UnityEngine.Object> icons = new List<UnityEngine.Object> ();
	int cellSize = 155;

	List<Achievement> _achievements = new List<Achievement>();

	public static Achievements Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<Achievements> ();
				if (instance == null)
					Debug.LogWarning ("achievements instance is null");
			}
			return instance;
		}
	}
	#endregion
	public override void OnEnableFS(){
		m_Canvas.worldCamera = MagicPiano.Instance.m_camera;	}
	void Awake ()
	{
		// A duplicate destroys only this component, not its GameObject.
		if (instance != null && instance != this) {
			Destroy (this);
			return;
		}
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (this);
		}

		SideMenuCtrl.Instance.InitNotification();
	}

    public override void OnEnable()
    {
		UpdateDataAndUI();
        OnCategoryBtnTap("progess");
    }

	public void UpdateDataAndUI(){
		// Claims change objects in this list and then write the whole list back to the controller.
		_achievements = AchievementsControler.Instance.GetAch ();
		InitUI ();
	}

	void InitUI()
	{
		DicAchievementObj = new Dictionary<Achievement, GameObject>();
		if(achObjs != null)
		{
			foreach (GameObject o in achObjs)
				o.gameObject.Recycle();
			achObjs.Clear ();
			foreach (UnityEngine.Object icon in icons)
				Destroy (icon);
			icons.Clear ();
		}

		foreach (Achievement currentAch in _achievements) {

			GameObject achObj =achievementPrefab.Spawn();
			DicAchievementObj [currentAch] = achObj;
			Transform achObjTransforn = achObj.transform;
			achObjs.Add (achObj);
			// Listeners are cleared before adding, so a cell that already had a click handler does
			// not end up with two.
			achObjTransforn.GetComponent<Button>().onClick.RemoveAllListeners ();
			// Each foreach iteration has its own currentAch, so every closure captures its own
			// achievement.
			achObjTransforn.GetComponent<Button>().onClick.AddListener (delegate{ShowDescriptionAchievements(currentAch);} );
			achObjTransforn.SetParent (parentAch,false);
			// Cell children by index: 0 is the icon image (its child 0 is the progress fill), 1 is
			// the name text and 2 is the claim button.
			achObjTransforn.GetChild (1).GetComponent<Text> ().text = currentAch.Name;	
			byte[] imgByte = AchievementsHelper.LoadIconAchievements (currentAch.Name);	
			if (imgByte != null) {
				var texture = new Texture2D (86, 86);
				// LoadImage resizes the texture to the image's size, so the sprite rect reads
				// width and height after loading.
				texture.LoadImage (imgByte);
				Sprite mySprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), Vector2.zero);
				icons.Add (texture);
				icons.Add (mySprite);
				achObjTransforn.GetChild (0).GetComponent<Image> ().sprite = mySprite;
			}

			Image imgLoadingAchievements =  achObjTransforn.GetChild (0).GetChild(0).GetComponent<Image>();
			// Fill shows the fraction still missing: with 10 required and 4 collected it is
			// (10-4)/10 = 0.6.
			imgLoadingAchievements.fillAmount = ((float)currentAch.NumberOfRequirements-currentAch.CollectedRequirementsCount)/currentAch.NumberOfRequirements;
			achObjTransforn.GetChild (2).gameObject.SetActive (false);
			Button claimBtn = achObjTransforn.GetChild (2).GetComponent<Button> ();
			if (claimBtn == null)
				claimBtn = achObjTransforn.GetChild (2).gameObject.AddComponent<Button> ();
			claimBtn.onClick.RemoveAllListeners ();
			// The claim button is shown only when collected >= required and the achievement is not
			// yet unlocked.
			if (currentAch.CollectedRequirementsCount >= currentAch.NumberOfRequirements && !currentAch.IsUnlocked) {
				achObjTransforn.GetChild (2).gameObject.SetActive (true);
				claimBtn.onClick.AddListener (
					delegate {
						notificationNumber--;
						currentAch.IsUnlocked = true;
						achObjTransforn.GetChild (2).gameObject.SetActive (false);

						AchievementsHelper.Reward (currentAch);
						AchievementsControler.Instance.achManager._achievements = _achievements;
						AchievementsControler.Instance.SaveAchievementsCollection (_achievements);
						// The claimed cell is hidden at once; it shows up in the completed tab
						// only after the next CategoryAchievement.
						achObj.SetActive (false);
						if (onShowNotification != null)
							onShowNotification (notificationNumber);

					}

				);
			}
		}

		CategoryAchievement (false);
	}
	void ShowDescriptionAchievements(Achievement currentAch){
		SSSceneManager.Instance.PopUp ("PopUpAch",currentAch);
	}

	public void Showmenu ()
	{
		SideMenuCtrl.Instance.ShowMenu ();
	}

	/// <summary>
	/// True shows only unlocked cells and false shows only locked ones; notificationNumber is
	/// recounted either way.
	/// </summary>
	void CategoryAchievement(bool onShowCopletedAch)
	{
		int achShow = 0;
		notificationNumber = 0;
		foreach (KeyValuePair<Achievement,GameObject> item in DicAchievementObj) {
			if (!item.Key.IsUnlocked) {
				if (item.Key.CollectedRequirementsCount >= item.Key.NumberOfRequirements)
					 notificationNumber++;
				item.Value.SetActive (!onShowCopletedAch);
				achShow++;
			} else {
				item.Value.SetActive (onShowCopletedAch);
			}
		}
		if (onShowCopletedAch) {
			// Height is cellSize times (visible count / 5, integer division, + 2): 12 visible
			// gives (2 + 2) * 155 = 620.
			tableGirld.sizeDelta = new Vector2 (tableGirld.sizeDelta.x, cellSize * ((_achievements.Count-achShow)/5 + 2));
		} else {
			tableGirld.sizeDelta = new Vector2 (tableGirld.sizeDelta.x, cellSize * (achShow/5 + 2));
		}
	}

	public void OnCategoryBtnTap(string s)
	{
		// Any string other than "completed" selects the in-progress view.
		if (s.Equals ("completed")) {
			completeIMG.SetActive (true);
			processIMG.SetActive (false);
			CategoryAchievement (true);
		} else {
			completeIMG.SetActive (false);
			processIMG.SetActive (true);
			CategoryAchievement (false);
		}
	}
}
