/*
 * Two-way prompt configured by the string passed to OnSet: "play" sets up the start prompt for the
 * daily challenge, and any other value sets up the exit prompt. Only the yes button's handler is
 * replaced at runtime.
 */
using UnityEngine;
using UnityEngine.UI;
using Caltevia.MagicPiano.Store;

public class PopUpDailly : SSController
{

	string title;

	public Text decription;
	public Button yesBtn;
	public Text lblYes;
	public Text lblNo;

	public override void OnSet (object data)
	{
		title = (string)data;
		InitUI ();
	}

	public void InitUI ()
	{

		if (title.Equals ("play")) {		
			decription.text = "Get ready to play the first 30 seconds of today's challenge song. You will only get one shot - make it count!";
			lblYes.text = "Play Now";
			lblNo.text = "Later";
			// Existing listeners are removed first so that repeated OnSet calls do not stack extra
			// handlers on the button.
			yesBtn.onClick.RemoveAllListeners ();
			yesBtn.onClick.AddListener (() => {
				SSSceneManager.Instance.Close ();
				DailyChellengeScreen.Instance.PlayBtnTap ();
			});
		} else {
			decription.text = "Are you sure you want to exit? You cannot replay today's challenge";
			lblYes.text = "Yes";
			lblNo.text = "No";
			yesBtn.onClick.RemoveAllListeners ();
			yesBtn.onClick.AddListener (() => {

				SSSceneManager.Instance.Close ();
				// Close runs twice before the scene change, dismissing two layers rather than one.
				SSSceneManager.Instance.Close ();
				SceneController.Instance.ChangeScene ("SongBookScreen");

			});

		}

	}
	//Disable panel
	public void ClosePopUp(){

		SSSceneManager.Instance.Close ();

	} 
}
