/*
 * Popup that shows the message string passed through OnSet. Null data leaves the existing text in
 * place.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpRestore : SSController
{
	string s;

	public Text commandRestoreTxt;


	public override void OnSet (object data)
	{
		s = (string)data;
		InitUI ();
	}

	private void InitUI ()
	{
		if (s != null) {
			commandRestoreTxt.text=s;
		} 
	}

	public void ClosePopUpReStore() {
		
		SSSceneManager.Instance.Close ();
	
	} 

}
