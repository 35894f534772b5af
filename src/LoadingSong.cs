/*
 * Transition screen shown before play. On enable it clears the message and hides the retry and
 * back buttons, destroys any leftover "magicPiano" and "Result" scenes, and reads
 * SharedData.Songmodel. With no model it only shows a message. Otherwise it logs the level start,
 * puts the song's MIDI bytes into SharedData.midiSong and opens "magicPiano". Players without VIP
 * who are not in learn mode see a full-screen ad first, when one is available.
 */
using Caltevia;
using Caltevia.Analytics;
using Caltevia.Utils;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingSong : SSController
{
	public SongDataModel songsModel;
	public Text mesgg;
	public Image progressImage;
	private bool timeoutServer;
	private float virtualProgess;
	public GameObject retryBtn;
	public GameObject backBtn;
	public Text nameSong;
	public Text singer;
    private static System.Action hh;
	#region Overriden methods

	public override void OnEnable()
	{
		mesgg.text = string.Empty;
		ShowHideBtnFailDownloads(false);

        SSSceneManager.Instance.DestroySceneWithName("magicPiano");
        SSSceneManager.Instance.DestroySceneWithName("Result");

		progressImage.fillAmount = 0;

        songsModel = SharedData.Songmodel;

        if (songsModel == null)
        {
            mesgg.text = "请您购买VIP";
        }

        else
        {
            AnalyticsHelper.Instance.LogLevelStarted(songsModel.Namesong);
            LoadSongs();
        }

        
        InitUI();
    }

	private void ShowHideBtnFailDownloads(bool active)
	{
		retryBtn.SetActive(active);
		backBtn.SetActive(active);
	}

	#endregion

	#region LoadSong
	public void LoadSongs()
	{
        // The path is "midis/" plus the store id; for example, id "abc" loads Resources/midis/abc.
        // A missing asset only logs an error and leaves progress at zero.
        TextAsset midiRessource = Resources.Load<TextAsset>(string.Format("midis/{0}", songsModel.idStore));

        if (midiRessource != null)
        {
            SharedData.midiSong = midiRessource.bytes;
            progressImage.fillAmount = 1;

            AnalyticsHelper.Instance.LogOpenScene("magicPiano");


            if (!SharedData.IsPurchasedVIP)
            {
                if (AdHelper.Instance.IsFullScreenAdsAvailable() && !SharedData.learnSong)
                    AdHelper.Instance.ShowFullScreenAd(
                    () =>
                    {
                        SceneController.Instance.ChangeScene("magicPiano", false);
                    }
                );
                else
                {
                    SceneController.Instance.ChangeScene("magicPiano", false);
                }
            }

            else
            {
                SceneController.Instance.ChangeScene("magicPiano", false);
            }
        }

        else
        {
            Debug.LogError("Can't find the song " + songsModel.idStore);
        }
	}
	#endregion

	#region Event button



	/// <summary>
	/// Handler for the retry and back buttons: "back" returns to SongBookScreen, and any other
	/// value retries LoadSongs.
	/// </summary>
	public void ChangeScreenWhileLostConnect(string action)
	{
		if (action.Equals("back"))
		{
			SceneController.Instance.ChangeScene("SongBookScreen", false);
		}

		else
		{
			LoadSongs();
		}
	}
	#endregion

	/// <summary>
	/// Returns early without a song model, leaving the labels unchanged.
	/// </summary>
	void InitUI()
	{
		if (songsModel == null)
			return;

		nameSong.text = songsModel.Namesong;
		singer.text = songsModel.Singer;
	}
}
