/*
 * Purchase confirmation popup for a song passed in through OnSet. Both buy buttons close the popup
 * first and then ask StoreHelper to buy the song's store id with rubies or coins. The shared
 * callback moves to the mode-select scene on success and only logs the message otherwise.
 */
using Caltevia.Games.MagicPiano;
using Caltevia.MagicPiano.Store;
using UnityEngine;
using UnityEngine.UI;

public class PopUpBuyItem : SSController
{
	public Text lbNameItem;
	public Text lbRubyPrice;
	public Text Command;
	public Button rubyBtn;
	public GameObject megssageBuyRuby;
	SongDataModel item;
	public string inttype=string.Empty;

	public override void OnSet (object data)
	{
		//lưu song model item
		item = (SongDataModel)data;
		InitUI ();
	}

	void InitUI ()
	{
		if (item != null) {
			lbNameItem.text = item.Namesong;
			Command.text  = "你想买这首歌吗 " +item.Priceruby.ToString ()+" 硬币?";
			// The price label is visible only while the ruby button is inactive, so exactly one of
			// the two is shown.
			lbRubyPrice.gameObject.SetActive (!rubyBtn.gameObject.activeSelf);
		}
	}

	public void CancelBuy ()
	{
		SSSceneManager.Instance.Close ();

	}

	public void BuyItemWithRuby ()
	{
		SSSceneManager.Instance.Close ();


		StoreHelper.Instance.BuyItemWithIDByRuby (item.IdStore, FinishBuyItem);

	}

	public void BuyItemWithCoin ()
	{
		SSSceneManager.Instance.Close ();

		StoreHelper.Instance.BuyItemWithIDByCoin (item.IdStore, FinishBuyItem);
	}

	void FinishBuyItem (bool isSusscess, string megss)
	{
		if (isSusscess) {
			SceneController.Instance.ChangeScene ("SelectMod");
    	
  	} else {
			Debug.Log (megss);
		}
	}

	public void BuyRubyPack ()
	{
		SceneController.Instance.ChangeScene ("InAppPurchase");
	}

	private void UploadIntoServerAndLocal ()
	{ 
          
    }
}
