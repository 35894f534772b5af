/*
 * Popup that receives an Achievement through OnSet and shows its name, description, progress as
 * collected over required (e.g. "3/10") and coin reward. Null data leaves the labels untouched.
 */
using UnityEngine;
using UnityEngine.UI;
using Caltevia.MagicPiano.Store;

public class PopUpAch : SSController {
	public Text lbNameAch;
	public Text lbDescription;
	public Text lbProgessAch;
	public Text lbRubyReward;

	Achievement ach;

	public override void OnSet (object data)
	{
		ach = (Achievement)data;
		InitUI ();
	}

	void InitUI ()
	{
		if (ach != null) {
			lbNameAch.text = ach.Name;
			lbDescription.text = ach.Description;
			lbProgessAch.text = ach.CollectedRequirementsCount + "/" + ach.NumberOfRequirements;
			lbRubyReward.text = "+" + ach.RubyReward + " Coins!";
		}
	}

	public void OnCancel ()
	{
		SSSceneManager.Instance.Close ();
	}
}
