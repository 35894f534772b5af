/*
 * Fetches a JSON list of piano models on enable, caches it in a local file, falls back to that
 * file when the download fails, and builds one row per piano. Picking the default piano loads
 * clips from Resources. Any other piano loads an asset bundle from a saved file, or downloads it
 * and saves the bytes, and then passes the clips to TouchSoundEffectManager. _cancelDown, set by
 * CancelDown when the screen is disabled, makes a late callback only unload the bundle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Caltevia.Analytics;

public class ChoosePianoScreen : SSController
{
	public GameObject Intrustmentprefab;
	public Transform parentPanel;
	public RectTransform parentRectTf;

	/// <summary>
	/// Recreated on every OnEnableFS; its name decides between loading from Resources and loading
	/// an asset bundle.
	/// </summary>
	PianoModel defaultPiano;
	#region newVersion
	AudioClip[] multipeClip;
	public float progessDownloader;
	public GameObject downloadProgress;
	static ChoosePianoScreen instance;
	string localFileNamePianoIntrusment = "pianointrusment";
	PianoIntrusment pianoIntrusment = new PianoIntrusment();
	public Canvas m_Canvas;
	public GameObject loadingPanel;
	public ProgressDownLoad proDown;
	/// <summary>
	/// Vertical spacing of rows in pixels; the content height is this value times the piano count.
	/// </summary>
	int distanBetweenObj = 84;
	/// <summary>
	/// Set by CancelDown and cleared in OnEnable and at the start of each sample download.
	/// </summary>
	bool _cancelDown;
	#endregion
	public static ChoosePianoScreen Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<ChoosePianoScreen> ();
				if (instance == null)
					Debug.LogWarning ("achievements instance is null");
			}
			return instance;
		}
	}

	public override void  OnEnableFS()
	{
		m_Canvas.worldCamera = MagicPiano.Instance.m_camera;
		// The camera is assigned before the duplicate check, so a duplicate still sets it;
		// Destroy(this) removes only the component.
		if (instance != null && instance != this)
		{
			Destroy (this);
			return;
		}
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad (this);
		}
		defaultPiano = new PianoModel ();
		defaultPiano.pianoName = "Grand Piano";
		ShowLoading (true);
		DowloadsIntrumentDataJson ("https://cdn.example/intrusment/Ajsonintrusment.txt");
	}
    public override void OnDisable() {
        CancelDown();
    }

	public override void OnEnable()
	{
		_cancelDown = false;
	}
	void ShowLoading(bool onShow)
	{
		loadingPanel.SetActive (onShow);
	}
	void ShowDownloadProgress(bool onShow)
	{
		downloadProgress.SetActive (onShow);
	}
	//init UI 
	void InitUI ()
	{
		int i = 0;
		// Until a piano has been chosen, the default piano counts as the current one.
		if (pianoIntrusment.currentPiano == null)
			pianoIntrusment.currentPiano = defaultPiano;
		parentRectTf.sizeDelta = new Vector2 (parentRectTf.sizeDelta.x, distanBetweenObj * pianoIntrusment.listPiano.Count);
		// Walks from the last child down, so the indices stay valid if recycling detaches
		// children.
		if (parentPanel.childCount > 0)
			for (int j = parentPanel.childCount - 1; j >= 0; j--)
				parentPanel.GetChild (j).Recycle ();

		foreach (PianoModel p in pianoIntrusment.listPiano) {
			Transform toggleObj = Intrustmentprefab.Spawn ().transform;
			toggleObj.SetParent (parentPanel, false);
			// Rows are placed at y = 0, -84, -168 and so on, because i drops by distanBetweenObj
			// after each row.
			toggleObj.localPosition = new Vector2 (0, i);
			toggleObj.GetChild (0).GetComponent<Text> ().text = p.pianoName;
			toggleObj.GetChild (1).GetComponent<Text> ().text = p.Decription;
			toggleObj.GetChild (2).gameObject.SetActive (true);
			toggleObj.GetChild (3).gameObject.SetActive (false);
			toggleObj.GetChild (2).GetComponent<Button> ().onClick.RemoveAllListeners ();
			// The current piano's row hides its button, shows child 3 and records its name in
			// SharedData; every other row gets a button that switches to it.
			if (pianoIntrusment.CompareCurrentIntrusment (p)) {
				toggleObj.GetChild (2).gameObject.SetActive (false);
				toggleObj.GetChild (3).gameObject.SetActive (true);
                SharedData.currentPianoName = p.pianoName;
			}
			else
				toggleObj.GetChild (2).GetComponent<Button> ().onClick.AddListener (delegate {
					ActionChangeIntrusment (p);
				});
			i -= distanBetweenObj;
		}


	}
	//get Json intrusment, fall back to the local copy when the download fails.
	void DowloadsIntrumentDataJson (string link)
	{
		print(link);
		// Without a cache file, a failed download only hides the loading panel and leaves the list
		// as it was.
		AssetDownloader.Instance.DownloadAsset (link, (fail) => {
			Debug.Log (fail);
			if (FileUtilities.IsFileExist (localFileNamePianoIntrusment)) {
				pianoIntrusment.listPiano = GenericSaveLoad.LoadObjectFromFile<List<PianoModel>> (localFileNamePianoIntrusment);
				Debug.Log ("failse down INtrument");
				InitUI ();
			} 
			ShowLoading (false );

		}, (WWW www) => {
			// The trimmed response replaces the list and overwrites the cache file before the rows
			// are rebuilt.
			pianoIntrusment.listPiano = GenericSaveLoad.ParseJsonToObject<List<PianoModel>> (www.text.Trim ());

			GenericSaveLoad.SaveObjectToFile<List<PianoModel>> (pianoIntrusment.listPiano, localFileNamePianoIntrusment);
			InitUI ();
			ShowLoading (false );
		},null,15f);
	}

	void ActionChangeIntrusment (PianoModel p)
	{
		AnalyticsHelper.Instance.LogLevelStarted ("CHOOSE PIANO: " + p.pianoName);
		// Matched by name against "Grand Piano"; its clips come from the Resources folder
		// "GrandPiano" and it switches with no download UI.
		if (p.pianoName.Equals (defaultPiano.pianoName)) {
			multipeClip = Resources.LoadAll<AudioClip> ("GrandPiano");
			pianoIntrusment.currentPiano = p;
			InitUI ();
			TouchSoundEffectManager.Instance.ChangeMusicalInstrument (multipeClip,p.minNote);
		} else {
			DownloadsSampleIntrument (p, CompleteLoadSample);	
		}
	}
	//when download and load assetbundle  complete
	void CompleteLoadSample (bool isSuceed, bool _loadServer, PianoModel p, AssetBundle assetBundle)
	{ 
		//vi dung nhieu ham static nen khi onlDisable ma ham static van hoan thanh se gay hang ko thể unload asset nếu ko load được khi đang unload 
		if (!_cancelDown) {
			// Unload(false) frees the bundle but keeps the clips already loaded from it.
			if (isSuceed) {
				multipeClip = assetBundle.LoadAllAssets<AudioClip> ();

				TouchSoundEffectManager.Instance.ChangeMusicalInstrument (multipeClip,p.minNote);
				pianoIntrusment.currentPiano = p;
				InitUI ();
				assetBundle.Unload (false);
			} else {
				// On failure a popup is shown; in both cases the progress panel is hidden and the
				// background sound stopped before the download is resumed.
				SSSceneManager.Instance.PopUp ("PopUpFailConnectFB");
			}
			Debug.Log ("close loading");
			ShowDownloadProgress (false);
			TouchSoundEffectManager.Instance.PlaySoundGround ();
		} else {
			// After a cancel, only the bundle is released, so the instrument and UI stay
			// unchanged.
			if (assetBundle != null)
				assetBundle.Unload (false);
		}
	}

	//if SampleIntrument in local   Auto Load.
	//if SampleIntrument  do not local downloads and save	local.
	void DownloadsSampleIntrument (PianoModel p, System.Action<bool, bool, PianoModel, AssetBundle> Finished)
	{
		string link = string.Empty;
		bool dowloadsInServer = false;
		TouchSoundEffectManager.Instance.StopSoundGround ();
		// Spaces are removed to form the local file name, so "Grand Piano" becomes "GrandPiano".
		string intrumentName = p.pianoName.Replace (" ", string.Empty);
		if (FileUtilities.IsFileExist (intrumentName)) {
			link = "file://" + FileUtilities.GetWritablePath (intrumentName);
			dowloadsInServer = false;
		} else {
			link = p.linkSample;
			dowloadsInServer = true;
		}
		_cancelDown = false;
		ShowDownloadProgress (true);
		AssetDownloader.Instance.DownloadAsset (link, (s) => {
			Debug.Log ("Download failed with error: " + s);
			Finished (false,dowloadsInServer,p,null);
		},
		(WWW www) => {
			if (dowloadsInServer)
				FileUtilities.SaveFile (www.bytes, intrumentName);		
			Finished (www.assetBundle != null, dowloadsInServer, p, www.assetBundle);
		} ,
		(float progressDownload) => {
			proDown.UpdateProgress (progressDownload);
		}, 15f);
	}


	public void CloseScene()
	{
		SceneController.Instance.CloseScene ();
	}
    /// <summary>
    /// Only sets the flag, resumes background sound and hides progress; the running download still
    /// reaches its callback, which then discards the result.
    /// </summary>
    public void CancelDown()
    {
        _cancelDown = true;
        TouchSoundEffectManager.Instance.PlaySoundGround();
        ShowDownloadProgress(false);
    }
}
