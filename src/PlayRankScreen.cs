/*
 * Shows the outcome of a finished song on a ranking screen. It fills the song, score and streak
 * labels, uploads the score when a Parse user is logged in, appends the record to a local file and
 * asks the server for the player's rank. While that request is pending, Update keeps the digit
 * slots flickering with random digits. The callback only raises a flag; Update then stops the
 * flicker and writes the rank once.
 */
using Caltevia.MagicPiano.Store;
using Parse;
using UnityEngine;
using UnityEngine.UI;

public class PlayRankScreen : SSController
{
	private int _playerRank;
	private bool completeLoadDataInParse;
	public Text[] _scoreTXT;
	private bool stopRandomNumber;
	//在排行榜加上自己的分数
	private UserRankDailyChallenge player;

	public Text score;
	public Text treaks;
	public Text nameSong;

	public override void OnEnable ()
	{
		nameSong.text = SharedData.Songmodel.Namesong;
		score.text = SharedData.score.ToString ();
		treaks.text = SharedData.noteStreak.ToString ();
		player = new UserRankDailyChallenge ();
		player.idsong = SharedData.Songmodel.IdStore;
		player.score = SharedData.score;

		//如果服务器已经登录了就上传分数
		if (ParseUser.CurrentUser != null) {
			player.fbID = ParseUser.CurrentUser ["fbID"].ToString ();
				ParseManager.Instance.UploadScoreInParse (player.idsong, player.score, player.fbID);
		}
		//在用户玩完歌曲后统计排名
		ParseManager.Instance.GetPlayerRank (player.score, player.idsong, onFinishedCountRank);
		GenericSaveLoad.AddObjectToFile<UserRankDailyChallenge> (player, SharedData.filePlayerRank);
	}

	/// <summary>
	/// On success this stores the rank and raises the flag that Update consumes. On failure it only
	/// logs the message, so the digits keep flickering.
	/// </summary>
	public void onFinishedCountRank (bool suseed, string s, int count)
	{
		if (suseed) {
			completeLoadDataInParse = true;
			_playerRank = count;
		} else {
			Debug.Log (s);

		}
	}

	void Update ()
	{
		if (completeLoadDataInParse) {
			stopRandomNumber = true;
			completeLoadDataInParse = false;
			ShowPlayerRank ();

		}
		if (stopRandomNumber == false) {
			RunProgess ();

		}

	}

	public void RunProgess ()
	{
		for (int i = 0; i < _scoreTXT.Length; i++) {
			int r = UnityEngine.Random.Range (0, 10);
			_scoreTXT [i].text = r.ToString ();
		}
	}

	public void EffectConterNumberManager ()
	{
	}

	public void ShowPlayerRank ()
	{
		string rankNumber = _playerRank.ToString ();
		// Left-pads the rank with zeros so there is one digit per slot. For example, rank 42 with
		// five slots becomes "00042".
		if (rankNumber.Length < _scoreTXT.Length) {
			int temp = _scoreTXT.Length - rankNumber.Length;
			for (int i = 0; i < temp; i++) {
				rankNumber = "0" + rankNumber;
			}
		}
		for (int i = 0; i < _scoreTXT.Length; i++) {
			_scoreTXT [i].text = rankNumber [i].ToString ();
		}
	}

	public void GoLeaderBoardBtnTap ()
	{
		SceneController.Instance.ChangeScene ("DailyChallengeScreen");
	}

}
