/*
 * Drives the song-book screen, which shows the song catalogue in a looping scroll list with a
 * strip of category buttons. OnEnableFS copies SharedData.listsong into firstListSongs and
 * songsData. ClassifySongs then builds DynamicListAllSongsData, inserting a "category" header
 * entry before each category and recording header indexes. UpdateContent copies a chosen list into
 * DynamicListSongsContent and refills the scroll view. Category buttons jump the view to a header
 * index, and scroll events highlight the button of the category in view. Sorting and searching
 * work on firstListSongs and set _onSortOrSearchMode, which changes how scrolling and post-play
 * updates behave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Caltevia.Analytics;
using Caltevia.MagicPiano.Store;
using Caltevia.Utils;
using Parse;
using UnityEngine;
using UnityEngine.UI;

public class SongsBook : SSController
{
	public InputField inputField;

	public Canvas m_Canvas;

	public List<string> listCategory;

	public List<SongDataModel> songsData;

	public LoopScrollRect loopScrollRectSongsData;

	public List<SongDataModel> DynamicListAllSongsData;

	public List<SongDataModel> firstListSongs;

	public List<SongDataModel> DynamicListSongsContent;

	public Dictionary<string, int> dic_categoryPosIndex;

	public Transform contentTf;

	private Dictionary<string, CategoryCallBackCellHandle> dic_categoryObject;

	public Dictionary<string, int> dic_categoryNumberContent;

	private AndroidJavaObject jo;

	public bool flash;

	private static SongsBook instance;

	private float sizeScreen;

	public LoopVerticalScrollRect loopvertical;

	private bool _onSortOrSearchMode;

	public GameObject themeActiveSortName;

	public GameObject themeActiveSortArtist;

	public Transform scrollLimTop;

	public Transform scrollLimBot;

	public Transform parentCategoryTf;

	public GameObject categoryPrefab;

	private GameObject categoryObj;

	private string inttype = string.Empty;

	public bool activeBuySong = true;

	private string lastCatelogyChoose = "我的乐曲";

	private string currCategory = "Other";

	private List<SongDataModel> _resultSearch = new List<SongDataModel>();

	/// <summary>
	/// Lazily finds the scene's SongsBook on first access; it can still return null, after logging
	/// a warning, if none exists.
	/// </summary>
	public static SongsBook Instance
	{
		get
		{
			if (instance == null)
			{
				instance = UnityEngine.Object.FindObjectOfType<SongsBook>();
				if (instance == null)
				{
					UnityEngine.Debug.LogWarning("SongsBook instance is null");
				}
			}
			return instance;
		}
	}

	public override void OnEnableFS()
	{
		// A second instance destroys only this component, not its GameObject, and skips all setup.
		if (instance != null && instance != this)
		{
			UnityEngine.Object.Destroy(this);
			return;
		}
		if (instance == null)
		{
			instance = this;
			UnityEngine.Object.DontDestroyOnLoad(this);
		}
		SSSceneManager.Instance.DestroySceneWithName("SplashScreen");
		SSSceneManager.Instance.DestroySceneWithName("Tutorial");
		firstListSongs.AddRange(SharedData.listsong);
		// dic_categoryPosIndex must exist before ClassifySongs, which writes header indexes into
		// it, and ClassifySongs must fill listCategory before SpawnCategoryBtn creates one button
		// per entry.
		dic_categoryPosIndex = new Dictionary<string, int>();
		listCategory = new List<string>();
		songsData.AddRange(SharedData.listsong);
		ClassifySongs(true);
		UpdateContent(DynamicListAllSongsData);
		SpawnCategoryBtn();
		m_Canvas.worldCamera = MagicPiano.Instance.m_camera;
		sizeScreen = m_Canvas.GetComponent<RectTransform>().sizeDelta.y;
		if (!SharedData.IsPurchasedVIP)
		{
			AdHelper.Instance.PrepareFullScreenAd();
		}
	}

	public override void OnEnable()
	{
		flash = false;
		SharedData.learnSong = false;
		// Subscribed here and removed in OnDisable, so a login completed while the screen is
		// hidden is not handled by it.
		SideMenuCtrl.Instance.OnCompleteLoginFb += CompleteLoginFb;
		if (SharedData.updateContent)
		{
			SharedData.updateContent = false;
			UpdateSongsAfterPlay(SharedData.songForUpdateContent);
		}
	}

	private void Update()
	{
		// Escape, which is also the Android back button, quits the whole application from this
		// screen.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	public override void OnDisable()
	{
		SideMenuCtrl.Instance.OnCompleteLoginFb -= CompleteLoginFb;
	}

	private void ReSetDataUI()
	{
		lastCatelogyChoose = "我的乐曲";
		currCategory = "Other";
		_onSortOrSearchMode = false;
		themeActiveSortName.SetActive(false);
		themeActiveSortArtist.SetActive(false);
	}

	/// <summary>
	/// Removing before adding keeps the handler subscribed once however often this is called.
	/// </summary>
	public void InitOnScrollEvent()
	{
		loopvertical.onScrollVertical -= OnContentSongsScroll;
		loopvertical.onScrollVertical += OnContentSongsScroll;
	}

	public void BntXPTap()
	{
		AnalyticsHelper.Instance.LogOpenScene("ProgressScreen");
		SceneController.Instance.ChangeScene("ProgressScreen", true);
	}

	public void OnSongBooksBtnTap()
	{
		SideMenuCtrl.Instance.ShowMenu();
	}

	public void OnChoosePianoBtnTap()
	{
		SceneController.Instance.ChangeScene("ChoosePiano");
	}

	public void PlayGame(SongDataModel s)
	{
		SharedData.Songmodel = s;
		UnityEngine.Debug.Log(s.Namesong);
		AnalyticsHelper.Instance.LogOpenScene("LoadingSong");
		// flash blocks repeated taps while a scene change is pending; OnEnable clears it, and so
		// does opening the purchase popup so the player can tap again.
		if (!flash)
		{
			flash = true;
			if (activeBuySong)
			{
				if (StoreHelper.Instance.IsPurchased(s.IdStore))
				{
					SceneController.Instance.ChangeScene("SelectMod", true);
				}
				else if (s.Priceruby <= 0)
				{
					StoreHelper.Instance.GiveItem(s.IdStore);
					SceneController.Instance.ChangeScene("SelectMod", true);
				}
				else
				{
					flash = false;
					SSSceneManager.Instance.PopUp("PopUpBuy", s, null, null);
				}
			}
			else
			{
				SceneController.Instance.ChangeScene("SelectMod", true);
			}
		}
	}

	private void ClassifySongs(bool addNewListSong)
	{
        if (DynamicListAllSongsData != null)
        {
            DynamicListAllSongsData.Clear();
        }
        else
        {
            DynamicListAllSongsData = new List<SongDataModel>();
        }
        if (addNewListSong)
		{
			// The count is taken before the loop, so clones appended to songsData are not visited
			// again. Example: three songs, one owned and new, end as five entries.
			int count = songsData.Count;
			SongDataModel songDataModel = new SongDataModel();
			for (int i = 0; i < count; i++)
			{
				if (StoreHelper.Instance.IsPurchased(songsData[i].IdStore))
				{
					songDataModel = songsData[i].Clone();
					songDataModel.Category = "我的乐曲";
					songsData.Add(songDataModel);
				}
				if (songsData[i].Version >= SharedData.versionNewSongs)
				{
					songDataModel = songsData[i].Clone();
					songDataModel.Category = "新的乐曲";
					songsData.Add(songDataModel);
				}
			}
		}
		songsData.Sort(new SortWithCategory());
		dic_categoryNumberContent = new Dictionary<string, int>();
		for (int j = 0; j < songsData.Count; j++)
		{
			// With songsData sorted by category, a header is added wherever the category changes.
			// Example: categories A, A, B give [header A, A1, A2, header B, B1], so header indexes
			// A→0 and B→3, and counts A→2 and B→1.
			if (j == 0 || (j > 0 && (songsData[j].Category != songsData[j - 1].Category && songsData[j - 1].Namesong != "category")))
			{
				SongDataModel categoryHeader = new SongDataModel();
				categoryHeader.Namesong = "category";
				categoryHeader.Category = songsData[j].Category;
				listCategory.Add(songsData[j].Category);
				DynamicListAllSongsData.Add(categoryHeader);
			}
			int value = 0;
			if (!dic_categoryNumberContent.TryGetValue(songsData[j].Category, out value))
			{
				value = 1;
				dic_categoryNumberContent[songsData[j].Category] = value;
			}
			else
			{
				dic_categoryNumberContent[songsData[j].Category]++;
			}
			DynamicListAllSongsData.Add(songsData[j]);
		}
		for (int k = 0; k < DynamicListAllSongsData.Count; k++)
		{
			if (DynamicListAllSongsData[k].Namesong == "category")
			{
				AddCategoryPos(DynamicListAllSongsData[k].Category, k);
			}
		}
	}

	public void AddCategoryPos(string keyCategory, int index)
	{
		dic_categoryPosIndex[keyCategory] = index;
	}

	public void ShowListSongWithCategory(string nameCategory)
	{
		// Leaving sort, search or All Songs restores the full categorised list before the chosen
		// category is shown.
		if (lastCatelogyChoose == "Sort" || lastCatelogyChoose == "Search" || lastCatelogyChoose == "All Songs")
		{
			UnityEngine.Debug.Log("lol btn = sort");
			themeActiveSortName.SetActive(false);
			themeActiveSortArtist.SetActive(false);
			UpdateContent(DynamicListAllSongsData);
		}
		if (nameCategory == lastCatelogyChoose)
		{
			return;
		}
		if (nameCategory == "All Songs")
		{
			UnityEngine.Debug.Log("allsong");
			lastCatelogyChoose = nameCategory;
			SongDataModel songDataModel = new SongDataModel();
			songDataModel.Category = "All Songs";
			songDataModel.namesong = "category";
			// The list is filled here, so UpdateContent is called with clearList false and only
			// resets the count and cells.
			DynamicListSongsContent.Clear();
			DynamicListSongsContent.Add(songDataModel);
			DynamicListSongsContent.AddRange(firstListSongs);
			UpdateContent(DynamicListSongsContent, 0, false);
			return;
		}
		_onSortOrSearchMode = false;
		lastCatelogyChoose = nameCategory;
		int value = 0;
		// An unknown category leaves value at 0, so the view refills from the top.
		dic_categoryPosIndex.TryGetValue(nameCategory, out value);
		loopScrollRectSongsData.RefillCells(value);
	}

	private void OnContentSongsScroll(bool change)
	{
		if (!_onSortOrSearchMode && contentTf.childCount > 1)
		{
			if (contentTf.GetChild(0).GetComponent<ScrollIndexCallback1>().GetIndex() == 0 && lastCatelogyChoose.Equals("我的乐曲"))
			{
				ChangeBackgroundCategoryBtn("我的乐曲");
				return;
			}
			// childCount - childCount / 2 picks a cell near the middle of the visible cells; with
			// 7 children it is child 4.
			SongDataModel modelSong = contentTf.GetChild(contentTf.childCount - contentTf.childCount / 2).GetComponent<ScrollIndexCallback1>().GetModelSong();
			if (modelSong != null)
			{
				ChangeBackgroundCategoryBtn(modelSong.Category);
			}
		}
	}

	private void ChangeBackgroundCategoryBtn(string category)
	{
		try
		{
			// Callers that want the buttons redrawn must change currCategory first, as
			// SortSongsData and ActionInputFieldSearchSong do before passing "Other".
			if (category == currCategory)
			{
				return;
			}
			foreach (KeyValuePair<string, CategoryCallBackCellHandle> item in dic_categoryObject)
			{
				if (category.Equals(item.Key))
				{
					item.Value.ActiveBtn(true);
					// The first category, or one missing from listCategory (index -1), is
					// highlighted but the button strip is not scrolled.
					if (listCategory.IndexOf(category) <= 0)
					{
						continue;
					}
					if (item.Value.transform.position.y < scrollLimBot.position.y)
					{
						// The shift grows with the distance past the limit and with screen height:
						// distance × sizeScreen / 10 + 1. Example: distance 0.5 at sizeScreen 1000
						// moves 51 units over one second.
						parentCategoryTf.DOLocalMoveY(parentCategoryTf.localPosition.y + (Vector2.Distance(scrollLimBot.position, item.Value.transform.position) * (100f * sizeScreen / 500f) / 2f + 1f), 1f);
					}
					else if (item.Value.transform.position.y > scrollLimTop.position.y)
					{
						parentCategoryTf.DOLocalMoveY(parentCategoryTf.localPosition.y - (Vector2.Distance(scrollLimTop.position, item.Value.transform.position) * (100f * sizeScreen / 500f) / 2f + 1f), 1f);
					}
				}
				else
				{
					item.Value.ActiveBtn(false);
				}
			}
			currCategory = category;
		}
		catch (Exception ex)
		{
			// On an exception currCategory keeps its old value, so the next call tries again.
			UnityEngine.Debug.Log(ex.Message);
		}
	}

	public void SpawnCategoryBtn()
	{
		dic_categoryObject = new Dictionary<string, CategoryCallBackCellHandle>();
		for (int i = 0; i < listCategory.Count; i++)
		{
			// A fresh local per iteration gives each click listener its own category name; a
			// repeated name in listCategory would overwrite the earlier dictionary entry.
			string categoryName = listCategory[i];
			categoryObj = UnityEngine.Object.Instantiate(categoryPrefab);
			dic_categoryObject[categoryName] = categoryObj.GetComponent<CategoryCallBackCellHandle>();
			categoryObj.transform.SetParent(parentCategoryTf, false);
			categoryObj.GetComponent<Button>().onClick.AddListener(delegate
			{
				ShowListSongWithCategory(categoryName);
			});
			categoryObj.transform.GetChild(0).GetComponent<Text>().text = categoryName;
		}
	}

	public void SortSongsData(string sortMode)
	{
		_onSortOrSearchMode = true;
		currCategory = "Sort";
		lastCatelogyChoose = "Sort";
		ChangeBackgroundCategoryBtn("Other");
		if (sortMode == "songs")
		{
			themeActiveSortName.SetActive(true);
			themeActiveSortArtist.SetActive(false);
			firstListSongs.Sort(new SortWithNameSong());
		}
		else
		{
			themeActiveSortName.SetActive(false);
			themeActiveSortArtist.SetActive(true);
			firstListSongs.Sort(new SortWithArtist());
		}
		UpdateContent(firstListSongs);
	}

	public void ActionInputFieldSearchSong()
	{
		_onSortOrSearchMode = true;
		currCategory = "Search";
		lastCatelogyChoose = "Search";
		ChangeBackgroundCategoryBtn("Other");
		themeActiveSortName.SetActive(false);
		themeActiveSortArtist.SetActive(false);
		// Both the query and each song's name plus singer are lowercased and run through
		// RemoveSign4VietnameseString before matching.
		string text = StringUtil.RemoveSign4VietnameseString(inputField.text.ToLower());
		_resultSearch.Clear();
		string songText = string.Empty;
		for (int i = 0; i < firstListSongs.Count; i++)
		{
			// Name and singer are joined with no separator, so a query can span both: name "abc"
			// with singer "def" matches "cd". An empty query matches every song.
			songText = StringUtil.RemoveSign4VietnameseString(firstListSongs[i].Namesong.ToLower() + firstListSongs[i].Singer.ToLower()).ToLower();
			if (songText.Contains(text))
			{
				_resultSearch.Add(firstListSongs[i]);
			}
		}
		UpdateContent(_resultSearch);
	}

	public void UpdateContent(List<SongDataModel> _list, int _starRefill = 0, bool clearList = true)
	{
		if (clearList)
		{
			DynamicListSongsContent.Clear();
			DynamicListSongsContent.AddRange(_list);
		}
		// The scroll view takes its count from _list, so with clearList false the caller must have
		// already filled DynamicListSongsContent to match.
		loopScrollRectSongsData.totalCount = _list.Count;
		loopScrollRectSongsData.RefillCells(_starRefill);
	}

	public void UpdateSongsAfterPlay(SongDataModel songUpdate)
	{
		// In sort or search mode the sorted firstListSongs is shown again, refilled at
		// SharedData.indexSongUpdate.
		if (_onSortOrSearchMode)
		{
			UpdateContent(firstListSongs, SharedData.indexSongUpdate, true);
			return;
		}
		// A song that already has a "我的乐曲" entry needs only a refresh of the existing list.
		foreach (SongDataModel mySong in DynamicListAllSongsData.Where((SongDataModel a) => a.Category == "我的乐曲"))
		{
			if (songUpdate.IdStore == mySong.IdStore)
			{
				UpdateContent(DynamicListAllSongsData, SharedData.indexSongUpdate, true);
				return;
			}
		}
		// The new song goes in at index 1, right after the top header, so every later header moves
		// down by one; listCategory[0] is skipped because its header stays at index 0.
		for (int i = 1; i < listCategory.Count; i++)
		{
			try
			{
				dic_categoryPosIndex[listCategory[i]]++;
			}
			catch (Exception ex)
			{
				UnityEngine.Debug.Log(ex.Message + "    " + i);
			}
		}
		DynamicListAllSongsData.Insert(1, songUpdate);
		UpdateContent(DynamicListAllSongsData, SharedData.indexSongUpdate, true);
	}

	private void CompleteLoginFb()
	{
		UnityEngine.Debug.Log("comple fb");
		try
		{
			// Takes the "inventoryuser" value of the current Parse user as the purchase record and
			// resets the scene manager; a missing user or key is only logged.
			StoreControl.MarkItemAsPurchased(ParseUser.CurrentUser["inventoryuser"].ToString());
			SSSceneManager.Instance.Reset();
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.Log(ex.Message);
		}
	}

	public void Close()
	{
		SceneController.Instance.ChangeScene("SongBookScreen", true);
	}
}
