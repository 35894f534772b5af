/*
 * Player progress panel that is filled each time it is enabled. It reads the saved experience,
 * derives the level from it and shows the experience needed for the next level along with that
 * level's coin bonus.
 */
using UnityEngine;
using UnityEngine.UI;

public class Progess : SSController
{

	public Text _levelPlayerTxt;
	public Text _expParamaterTxt;
	public Text _rubyRewardNextLevelTxt;
	private int _expPlayer;
	private int _expNextLevel;
	private int _currenLevel;
	private int _rubyRewardNextLevel;

	public Canvas m_Canvas;
	public override void OnEnableFS ()
	{
		m_Canvas.worldCamera = MagicPiano.Instance.m_camera;
	}
	/// <summary>
	/// Press close button event
	/// </summary>
	public void OnCloseBntTap ()
	{
		SceneController.Instance.ChangeScene ("SongBookScreen");
	}

	void OnEnable ()
	{
		UserProfille userProfile = SharedData.GetUserProfile ();

		_expPlayer = userProfile.Exp;
		_currenLevel = (int)SharedData.getEXPandLevel (_expPlayer);
		// Threshold grows with the level, e.g. level 2 gives 50 * 3 * 2 = 300 XP and level 3 gives
		// 600.
		_expNextLevel = 50 * (_currenLevel + 1) * _currenLevel;
		_rubyRewardNextLevel = SharedData.GetRubyBonus (_currenLevel + 1);
		_levelPlayerTxt.text = "Level " + _currenLevel;
		_expParamaterTxt.text = _expPlayer + "/" + _expNextLevel + " XP";
		_rubyRewardNextLevelTxt.text = "+" + _rubyRewardNextLevel.ToString () + " Coin";
	}
}
