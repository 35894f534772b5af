using System.Collections.Generic;
using UnityEngine;

namespace Caltevia.MagicPiano.Store
{
	//Item model
	[System.Serializable]
	public class StoreItemModel
	{
		public string name;
		public string id;
		public string duration;
		public int price;
		public bool isBought;
	}

	public class StoreModel
	{
		public List<StoreItemModel> listSongs;
		public int rubyBalance;
		public int coinBalance;
		public int version;
	}


	/// <summary>
	/// Store helper hand all store transactions
	/// </summary>
	public class StoreHelper : MonoBehaviour
	{
		private static StoreHelper instance;

		bool isInit;

		int coin = 0;

		int ruby = 0;

		StoreModel storeData;

		Dictionary<string, StoreItemModel> songDB;


		Dictionary<string, bool> itemsAffordability;

		#region ACTIONS
		public static System.Action onRubyChange;
		#endregion

		private static readonly string STORE_FILE_NAME = "storemodel";

		private static readonly Dictionary<string, int> RUBY_PACKS = new Dictionary<string, int> { { "ruby_small_pack", 100 }, { "ruby_medium_pack", 300 } };

		/// <summary>
		/// Gets the instance.
		/// </summary>
		public static StoreHelper Instance {
			get {
				if (StoreHelper.instance == null) {
					StoreHelper.instance = FindObjectOfType<StoreHelper> ();

					if (StoreHelper.instance == null) {
						Debug.LogWarning ("Soomla helper instance is null");
					}
				}
				return StoreHelper.instance;
			}
		}

		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake ()
		{
			if (StoreHelper.instance != null && StoreHelper.instance != this) {
				Destroy (this);
				return;
			}

			if (StoreHelper.instance == null) {
				StoreHelper.instance = this;
				DontDestroyOnLoad (this);
			}
		}

		public void InitializeStoreData ()
		{
			if (isInit)
				return;

			storeData = GenericSaveLoad.LoadObjectFromFile<StoreModel> (STORE_FILE_NAME);
			if (storeData == null) {
				Debug.Log ("Store data is null, generating new data");
				storeData = new StoreModel ();
				storeData.listSongs = new List<StoreItemModel> ();
				storeData.version = 0;
				storeData.coinBalance = 50;
				storeData.rubyBalance = 50;
			}

			/*init store db*/
			songDB = new Dictionary<string, StoreItemModel> ();
			var songs = SharedData.listsong;
			if (songs != null) {
				if (storeData.version == 0) {
					foreach (var song in songs) {
						AddStoreItem (song.Namesong, song.IdStore, song.Duration, song.Priceruby);
					}
					storeData.version = SharedData.versionStore;
				} else {
					/*Detect Songs are new or removed*/
					if (storeData.version != SharedData.versionStore) {
						Dictionary<string, SongDataModel> songsDic = new Dictionary<string, SongDataModel> ();
						foreach (var song in songs) {
							songsDic.Add (song.IdStore, song);
							AddOrEditStoreItem (song.Namesong, song.IdStore, song.Duration, song.Priceruby);
						}
						RemoveDeletedSongs (songsDic);
						storeData.version = SharedData.versionStore;
					} else {
						/*Songs database is up to date*/
						var list = storeData.listSongs;
						foreach (var item in list) {
							songDB.Add (item.id, item);
						}
					}
				}
				isInit = true;
			} else {
				Debug.LogError ("Store data can't be initialized, null source");
			}
		}

		private void AddStoreItem (string name, string id, string duration, int priceRuby)
		{
			StoreItemModel item = new StoreItemModel ();
			item.name = name;
			item.id = id;
			item.duration = duration;
			item.price = priceRuby;
			storeData.listSongs.Add (item);

			songDB.Add (item.id, item);
			Debug.LogFormat ("Add item {0}, into db", item.id);
		}

		private void AddOrEditStoreItem (string name, string id, string duration, int priceRuby)
		{
			var items = storeData.listSongs;
			for (int i = 0; i < items.Count; i++) {
				/*Item is existed*/
				if (items [i].id.Equals (id)) {
					items [i].name = name;
					items [i].duration = duration;
					items [i].price = priceRuby;

					songDB.Add (items [i].id, items [i]);
					Debug.LogFormat ("Add item {0}, into db", items [i].id);
					return;
				}
			}
			/*Item still missing*/
			AddStoreItem (name, id, duration, priceRuby);
		}

		private void RemoveDeletedSongs (Dictionary<string, SongDataModel> songs)
		{
			var list = storeData.listSongs;
			for (int i = 0; i < list.Count; i++) {
				if (!songs.ContainsKey (list [i].id)) {
					list.RemoveAt (i);
					--i;
				}
			}
		}

		public void SaveStoreData ()
		{
			GenericSaveLoad.SaveObjectToFile (storeData, STORE_FILE_NAME);
		}

		public void SetCoinBalance (int coin)
		{
			if (!isInit)
				return;
			storeData.coinBalance = coin;
		}

		void OnApplicationQuit ()
		{
			SaveStoreData ();
		}

		public void SetRubyBalance (int ruby)
		{
			Debug.LogFormat ("Setting ruby balance to {0}, is init {1}", ruby, isInit);
			if (!isInit)
				return;
			storeData.rubyBalance = ruby;
			SaveStoreData ();

			if (StoreHelper.onRubyChange != null) {
				StoreHelper.onRubyChange ();
			}
		}

		public void BuyCurrencyPackage (string packItemID)
		{
			Billing.Purchase (packItemID, (bool paid) => {
				if (paid)
					GiveRuby (RUBY_PACKS [packItemID]);
			});
		}

		public static void RestorePurchases ()
		{
			Billing.Restore ((List<string> ids) => {
				if (ids.Contains ("vip"))
					StoreControl.buyVIP = true;
				Instance.MarkItemAsPurchased (ids);
				Instance.SaveStoreData ();
				SSSceneManager.Instance.PopUp ("PopUpRestore", "已恢复 " + ids.Count + " 项购买");
			});
		}

		public int GetRubyBalance ()
		{
			return storeData.rubyBalance;
		}

		public int GetCoinBalance ()
		{
			return storeData.coinBalance;
		}

		/// <summary>
		/// Determines whether this instance can afford item by ruby the specified storeItemID.
		/// </summary>
		/// <returns><c>true</c> if this instance can afford item; otherwise, <c>false</c>.</returns>
		/// <param name="storeItemID">Store item I.</param>
		public bool CanAffordItemByRuby (string storeItemID)
		{
			/*check if has song with id*/
			if (!songDB.ContainsKey (storeItemID)) {
				return false;
			}
			if (songDB [storeItemID].price > storeData.rubyBalance)
				return false;
			else
				return true;
		}

		public bool CanAffordItemByCoin (string storeItemID)
		{
			if (!songDB.ContainsKey (storeItemID)) {
				return false;
			}
			if (songDB [storeItemID].price > storeData.coinBalance)
				return false;
			else
				return true;
		}
			

		/// <summary>
		/// Gives the coin items.
		/// </summary>
		/// <param name="amount">Amount.</param>
		public void GiveCoin (int amount)
		{
			SetCoinBalance (storeData.coinBalance + amount);
		}

		/// <summary>
		/// Gives the ruby items in db.
		/// </summary>
		/// <param name="amount">Amount.</param>
		public void GiveRuby (int amount)
		{
			SetRubyBalance (storeData.rubyBalance + amount);
		}

		/// <summary>
		/// Gives the item by buy.
		/// </summary>
		/// <param name="itemID">Item I.</param>
		public void GiveItem (string itemID)
		{
			StoreItemModel song;
			if (songDB.TryGetValue (itemID, out song)) {
				song.isBought = true;
			}
		}

		/// <summary>
		/// Marks the item as purchased.
		/// </summary>
		/// <param name="itemIDs">Item I ds.</param>
		public void MarkItemAsPurchased (List<string> itemIDs)
		{
			int i = 0;
			for (; i < itemIDs.Count; i++)
				GiveItem (itemIDs [i]);
		}

		/// <summary>
		/// Determines whether this instance is purchased the specified itemID.
		/// </summary>
		/// <returns><c>true</c> if this instance is purchased the specified itemID; otherwise, <c>false</c>.</returns>
		/// <param name="itemID">Item I.</param>
		public bool IsPurchased (string itemID)
		{
			StoreItemModel song;
			return songDB.TryGetValue (itemID, out song) && song.isBought;
		}

		/// <summary>
		/// Buys the item with I.
		/// </summary>
		/// <param name="itemID">Item I.</param>
		public void BuyItemWithIDByRuby (string itemID, System.Action<bool,string> OnFinished)
		{
			if (IsPurchased (itemID)) {
				OnFinished (false, "Already Purchased");
				return;
			}
			if (CanAffordItemByRuby (itemID)) {
				StoreItemModel song = songDB [itemID];
				/*Reduce ruby balance*/
				SetRubyBalance (storeData.rubyBalance - song.price);
				/*Mark song as bought*/
				song.isBought = true;

				OnFinished (true, itemID);
			} else {
				OnFinished (false, "Insufficient Funds");
			}
		}

		/// <summary>
		/// Buys the item with I.
		/// </summary>
		/// <param name="itemID">Item I.</param>
		public void BuyItemWithIDByCoin (string itemID, System.Action<bool,string> OnFinished)
		{
			if (IsPurchased (itemID)) {
				OnFinished (false, "Already Purchased");
				return;
			}
			if (CanAffordItemByCoin (itemID)) {
				StoreItemModel song = songDB [itemID];
				/*Reduce coin balance*/
				SetCoinBalance (storeData.coinBalance - song.price);
				/*Mark song as bought*/
				song.isBought = true;

				OnFinished (true, itemID);
			} else {
				OnFinished (false, "Insufficient Funds");
			}
		}

		public List<string> GetIdPurchasedList ()
		{
			List<string> list = new List<string> (20);
			var songlist = storeData.listSongs;
			for (int i = 0; i < songlist.Count; i++) {
				if (songlist [i].isBought) {
					list.Add (songlist [i].id);
				}
			}
			return list;
		}
	}
}
