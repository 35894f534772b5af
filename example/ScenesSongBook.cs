/*
 * Registers the song book, buy popup, difficulty picker, ruby shop and restore popup. Before Fill
 * creates its other fields, the song book gets a looping list with a content panel, a row prefab
 * from SongRow and a category prefab. SongRow assigns every part of a row by hand, and Marks makes
 * the groups of three used for medals and difficulty stars.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
	static partial void RegisterSongBook()
	{
		SceneManager.Register("SongBookScreen", () =>
		{
			SongsBook book = Kit.Root("SongBookScreen", typeof(SongsBook)).GetComponent<SongsBook>();
			LoopVerticalScrollRect list = Kit.Add<LoopVerticalScrollRect>(book.gameObject, "SongList");
			((RectTransform)list.transform).sizeDelta = new Vector2(720, 600);
			// This is the list's content panel, which is also handed to the book as contentTf
			// below.
			list.content = Kit.Add<RectTransform>(list.gameObject, "Content");
			list.cellPrefab = SongRow();
			// Both list fields of the book hold the same list.
			book.loopScrollRectSongsData = book.loopvertical = list;
			book.contentTf = list.content;
			GameObject category = Kit.Root("Category", typeof(Button), typeof(CategoryCallBackCellHandle));
			Kit.Text(category, "Label");
			// The "<" highlight starts hidden, and the category root is activated before it
			// becomes the prefab.
			category.GetComponent<CategoryCallBackCellHandle>().highlight = Kit.Text(category, "highlight", "<").gameObject;
			category.GetComponent<CategoryCallBackCellHandle>().highlight.SetActive(false);
			category.SetActive(true);
			book.categoryPrefab = Kit.Prefab(category);
			// Fill runs only after the list and prefabs are assigned. The canvas it creates is
			// then sized, and the two sort themes are hidden.
			Kit.Fill(book);
			book.m_Canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(720, 1280);
			book.themeActiveSortName.SetActive(false);
			book.themeActiveSortArtist.SetActive(false);
			Kit.Button(book.gameObject, "ChoosePianoBtn", book.OnChoosePianoBtnTap);
			Kit.Button(book.gameObject, "MenuButton", book.OnSongBooksBtnTap);
			Kit.Button(book.gameObject, "XPButton", book.BntXPTap);
			Kit.Button(book.gameObject, "SortSongs", () => book.SortSongsData("songs"));
			Kit.Button(book.gameObject, "SortArtist", () => book.SortSongsData("artist"));
			Kit.Button(book.gameObject, "Search", book.ActionInputFieldSearchSong);
			Kit.Button(book.gameObject, "AllSongs", () => book.ShowListSongWithCategory("All Songs"));
		});
		SceneManager.Register("PopUpBuy", () =>
		{
			PopUpBuyItem p = Kit.Root("PopUpBuy", typeof(PopUpBuyItem)).GetComponent<PopUpBuyItem>();
			// The button is assigned before Fill so the ruby button keeps its listener.
			p.rubyBtn = Kit.Button(p.gameObject, "BuyWithRuby", p.BuyItemWithRuby);
			Kit.Fill(p);
			Kit.Button(p.gameObject, "BuyWithCoin", p.BuyItemWithCoin);
			Kit.Button(p.gameObject, "Cancel", p.CancelBuy);
			Kit.Button(p.gameObject, "BuyRubyPack", p.BuyRubyPack);
		});
		SceneManager.Register("SelectMod", () =>
		{
			SelectMod s = Kit.Root("SelectMod", typeof(SelectMod)).GetComponent<SelectMod>();
			// Each difficulty gets three "*" texts, named starEasy0 to starEasy2 and so on, set
			// before Fill.
			s.starEasy = Marks(s.gameObject, "starEasy", "*");
			s.starMedium = Marks(s.gameObject, "starMedium", "*");
			s.starHard = Marks(s.gameObject, "starHard", "*");
			Kit.Fill(s);
			foreach (string speed in new[] { "slow", "standard", "fast" })
			{
				// Fill created toggleGroup, and each speed toggle joins it, so turning one on
				// turns the others off.
				Kit.Add<Toggle>(s.toggleGroup.gameObject, speed).group = s.toggleGroup;
			}
			foreach (string mod in new[] { "Easy", "Medium", "Hard" })
			{
				// Each button's lambda passes its own difficulty name.
				Kit.Button(s.gameObject, mod, () => s.SelectModBtnTap(mod));
			}
			Kit.Button(s.gameObject, "SongBooks", s.SongBooksBtn);
		});
		SceneManager.Register("InAppPurchase", () =>
		{
			InAppPurchase shop = Kit.Fill(Kit.Root("InAppPurchase", typeof(InAppPurchase)).GetComponent<InAppPurchase>());
			Kit.Text(shop.gameObject, "Title", "Rubies");
			Kit.Button(shop.gameObject, "SmallPack", shop.BuyRubySmallPack);
			Kit.Button(shop.gameObject, "MediumPack", shop.BuyRubyMediumPack);
			Kit.Button(shop.gameObject, "Restore", shop.RestoreBtnTap);
			Kit.Button(shop.gameObject, "Close", shop.Close);
		});
		SceneManager.Register("PopUpRestore", () =>
		{
			PopUpRestore p = Kit.Fill(Kit.Root("PopUpRestore", typeof(PopUpRestore)).GetComponent<PopUpRestore>());
			Kit.Button(p.gameObject, "Close", p.ClosePopUpReStore);
		});
	}

	// The row prefab of the song list: ScrollIndexCallback1 reads "SongsData/playSongButton" and its own LayoutElement.
	static GameObject SongRow()
	{
		// The row holds a SongsData part and a Header part. SongsData has the play image, song and
		// singer labels, a price part with its label and ruby mark, medals with three bronze,
		// silver and gold marks each, and a new tag. Header holds the category label.
		GameObject row = Kit.Root("row", typeof(LayoutElement), typeof(Button), typeof(ScrollIndexCallback1));
		ScrollIndexCallback1 cell = row.GetComponent<ScrollIndexCallback1>();
		cell.element = row.GetComponent<LayoutElement>();
		cell._songData = Kit.Child(row, "SongsData");
		Kit.Child(cell._songData, "playSongButton", typeof(Image));
		cell.lblSong = Kit.Text(cell._songData, "lblSong");
		cell.lblSinger = Kit.Text(cell._songData, "lblSinger");
		cell.objPlay = Kit.Child(cell._songData, "price");
		cell.lblPriceItem = Kit.Text(cell.objPlay, "lblPriceItem");
		cell.objIconSoomla = Kit.Text(cell.objPlay, "ruby", "ruby").gameObject;
		cell.objStar = Kit.Child(cell._songData, "medals");
		cell.bronze = Marks(cell.objStar, "bronze", "B");
		cell.silver = Marks(cell.objStar, "silver", "S");
		cell.gold = Marks(cell.objStar, "gold", "G");
		cell.newSongObj = Kit.Text(cell._songData, "new", "new").gameObject;
		cell._lineSong = Kit.Child(row, "Header");
		cell.lblnameCategory = Kit.Text(cell._lineSong, "lblnameCategory");
		// Fill creates only the fields still null after the assignments above.
		Kit.Fill(cell);
		row.SetActive(true);
		return Kit.Prefab(row);
	}

	static GameObject[] Marks(GameObject parent, string name, string text)
	{
		// Marks makes three texts with the same text, named with suffixes 0 to 2:
		// Marks(cell.objStar, "gold", "G") makes gold0, gold1 and gold2.
		GameObject[] marks = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			marks[i] = Kit.Text(parent, name + i, text).gameObject;
		}
		return marks;
	}
}
