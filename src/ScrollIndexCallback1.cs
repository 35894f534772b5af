/*
 * Fills one row of the song list from SongsBook.Instance.DynamicListSongsContent when given a row
 * index. A normal entry shows title, singer, a price or medal display that depends on purchase
 * state, a new badge and a click that starts the song. An entry named "category" becomes a short
 * header showing the category and its count. The row height set here is what the looping scroll
 * rect measures through its preferred height, and Rainbow is a standalone hue-to-colour helper.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Caltevia.MagicPiano.Store;
using Caltevia.MagicPiano;
using System;
using UnityEngine.Events;

public class ScrollIndexCallback1 : MonoBehaviour {
	public Image image;
	public GameObject objPlay;
	public GameObject objStar;
	public GameObject objIconSoomla;
	public Text lblSong;
	public Text lblSinger;
	public Text lblPriceItem;
	public GameObject newSongObj;
	public Text lblnameCategory;
	public GameObject[] bronze;
	public GameObject[] silver;
	public GameObject[] gold;
	public string inttype = string.Empty;
	/// <summary>
	/// Stays int.MaxValue until the first index arrives.
	/// </summary>
	private int index = int.MaxValue;
	public GameObject _songData;
	public GameObject _lineSong;
	public LayoutElement element;
	private SongDataModel modelSong;
	public SongDataModel GetModelSong(){
		return modelSong;
	}

	public int GetIndex() {
		return index;
	}

	void ScrollCellIndex(int idx) {
		this.index = idx;

		if (SongsBook.Instance.DynamicListSongsContent.Count < 1) {
			return;
		}
		// Defaults to the last entry, so an index past the end leaves GetModelSong returning the
		// last song while the row's visuals stay unchanged.
		SongDataModel songModel = SongsBook.Instance.DynamicListSongsContent[SongsBook.Instance.DynamicListSongsContent.Count - 1];
		modelSong = songModel;
		if (idx < SongsBook.Instance.DynamicListSongsContent.Count) {
			songModel = SongsBook.Instance.DynamicListSongsContent[idx];
			modelSong = songModel;
			if (songModel.Namesong != "category") {
				_songData.SetActive(true);
				_lineSong.SetActive(false);
				element.preferredHeight = 70;

				lblSong.text = songModel.Namesong;
				lblSinger.text = songModel.Singer;

				lblSinger.color = new Color(75f / 255f, 198f / 255f, 45f / 255f, 255f / 255f);
				image = transform.Find("SongsData/playSongButton").GetComponent<Image>();
				image.color = new Color(75f / 255f, 198f / 255f, 45f / 255f, 255f / 255f);

				bool isPurchased = StoreHelper.Instance.IsPurchased(songModel.IdStore);
				objPlay.SetActive(!isPurchased);
				objStar.SetActive(isPurchased);

				// Each call adds a listener, so without clearing first, a reused row would start
				// every song it had ever shown.
				this.GetComponent<Button>().onClick.RemoveAllListeners();
				this.GetComponent<Button>().onClick.AddListener(() => {
					SharedData.indexSongUpdate = idx;
					SongsBook.Instance.PlayGame(songModel);

				});

				if (!isPurchased) {
					if (songModel.Priceruby > 0) {
						objIconSoomla.SetActive(true);
						lblPriceItem.text = songModel.Priceruby.ToString();
					}
					else {
						lblPriceItem.text = "免费";

						objIconSoomla.SetActive(false);
					}
				}
				else {
					// BestScore slots 3, 4 and 5 hold the bronze, silver and gold counts; a count
					// n lights the first n of three icons, e.g. 2 lights icons 0 and 1. Each icon
					// array needs at least three entries.
					SongBestScore score = SharedData.GetBestScoreInCurrentMod(songModel.Namesong);
					int numbersBronze = score.BestScore[3];
					int numbersSilver = score.BestScore[4];
					int numbersGold = score.BestScore[5];
					for (int i = 0; i < 3; i++) {
						if (numbersBronze > i) {
							bronze[i].SetActive(true);
						}
						else {
							bronze[i].SetActive(false);
						}
						if (numbersSilver > i) {
							silver[i].SetActive(true);
						} else {
							silver[i].SetActive(false);
						}
						if(numbersGold > i) {
							gold[i].SetActive(true);
						} else {
							gold[i].SetActive(false);
						}
					}
				}
				newSongObj.SetActive(false);
				if (songModel.Version >= SharedData.versionNewSongs) {
					if (!StoreHelper.Instance.IsPurchased (songModel.IdStore)) {
						newSongObj.SetActive (true);
					}
				}
			} else {
				this.GetComponent<Button>().onClick.RemoveAllListeners();
				_songData.SetActive(false);
				_lineSong.SetActive(true);
				element.preferredHeight = 30;
                int categoryCount = 0;
                // A missing category leaves the count at 0, giving text such as "Pop(0)".
                SongsBook.Instance.dic_categoryNumberContent.TryGetValue(songModel.Category, out categoryCount);
                lblnameCategory.text = songModel.Category + "(" + categoryCount + ")";
            }

		}
		gameObject.name = idx.ToString();
	}
	public void InitUI(List<SongDataModel> listSong, int index) {

	}
	/// <summary>
	/// Walks the hue wheel in six segments at full saturation and brightness; progress 0.25 gives
	/// i=1 and f=0.5, so the colour is (0.5, 1, 0), and progress 1 wraps to red, the same as 0.
	/// </summary>
	public static Color Rainbow(float progress) {
		progress = Mathf.Clamp01(progress);
		float r = 0f, g = 0f, b = 0f;
		int i = (int)(progress * 6);
		float f = progress * 6 - i;
		float q = 1 - f;

		switch (i % 6) {
		case 0:
			r = 1;
			g = f;
			b = 0;
			break;
		case 1:
			r = q;
			g = 1;
			b = 0;
			break;
		case 2:
			r = 0;
			g = 1;
			b = f;
			break;
		case 3:
			r = 0;
			g = q;
			b = 1;
			break;
		case 4:
			r = f;
			g = 0;
			b = 1;
			break;
		case 5:
			r = 1;
			g = 0;
			b = q;
			break;
		}
		return new Color (r, g, b);
	}
}
