/*
 * Tests the song book's list, sorting, search, category jumps, scrolling and buying in the running
 * game. The helpers read what the recycling list shows. Cells keeps only the rows inside the
 * list's visible height, Rows turns them into titles or bracketed headers, and Row and TapRow find
 * and tap a visible song by its title. Store checks use StoreHelper's balances and purchase flags,
 * and TestGame.Restart shows what was saved.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Caltevia.MagicPiano.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SongBookTests
{
	static SongsBook Book { get { return SongsBook.Instance; } }

	static StoreHelper Store { get { return StoreHelper.Instance; } }

	static string Current()
	{
		return SSSceneManager.Instance.currentScreen;
	}

	// The rows inside the list's view (the list also keeps a row just above it).
	static IEnumerable<ScrollIndexCallback1> Cells()
	{
		Transform list = Book.loopvertical.transform;
		for (int i = 0; i < Book.contentTf.childCount; i++)
		{
			Transform cell = Book.contentTf.GetChild(i);
			// A row counts as shown when its position is within half the list's height of the
			// list's position; with a list 600 high, rows up to 300 above or below it pass.
			if (Mathf.Abs(cell.position.y - list.position.y) < ((RectTransform)list).sizeDelta.y / 2)
			{
				yield return cell.GetComponent<ScrollIndexCallback1>();
			}
		}
	}

	// Rows as shown: a song's title, or "[header]".
	static List<string> Rows()
	{
		return Cells().Select(c => c._songData.activeSelf ? c.lblSong.text : "[" + c.lblnameCategory.text + "]").ToList();
	}

	static ScrollIndexCallback1 Row(string title)
	{
		// First throws when no visible row has that title, so the test fails at the lookup instead
		// of tapping a different row.
		return Cells().First(c => c._songData.activeSelf && c.lblSong.text == title);
	}

	static void TapRow(string title)
	{
		// A row is tapped by its object name under Content, which the asserts show as a number,
		// not by its title.
		TestGame.Do("tap Content/" + Row(title).name);
	}

	static List<Transform> CategoryButtons()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < Book.parentCategoryTf.childCount; i++)
		{
			list.Add(Book.parentCategoryTf.GetChild(i));
		}
		return list;
	}

	static string Label(Transform category)
	{
		// A category button's label is the Text on its first child.
		return category.GetChild(0).GetComponent<Text>().text;
	}

	static void BackToSongBook()
	{
		TestGame.Do("wait 2");
		TestGame.Do("tap SongBooks");
		TestGame.Do("wait 1");
	}

	[Fact]
	public void SongListShowsHeadersWithCountsAndRows()
	{
		TestGame.Start();
		// Gymnopédie No.1 appears under two headers, so a song can be listed in more than one
		// category; each header shows its count in brackets.
		Assert.Equal(new[] { "[新的乐曲(3)]", "Gymnopédie No.1", "Humoresque", "Jingle Bells", "[Classical(4)]", "Für Elise", "Gymnopédie No.1" }, Rows().Take(7));
		string screen = TestGame.Screen();
		Assert.Contains("Content/1/SongsData/lblSinger: Satie Érik", screen);
		Assert.Contains("Content/2/SongsData/price/lblPriceItem: 80", screen);
		Assert.Contains("Content/3/SongsData/price/lblPriceItem: 免费", screen);
		Assert.Contains("Content/1/SongsData/new: new", screen);
		Assert.DoesNotContain("Content/5/SongsData/new", screen);
		Assert.Equal(new[] { "新的乐曲", "Classical", "Folk", "Pop" }, CategoryButtons().Select(Label));
	}

	[Fact]
	public void SortByTitleAndBySinger()
	{
		TestGame.Start();
		TestGame.Do("call SongsBook.SortSongsData songs");
		// Sorted lists hold song rows only, with no headers.
		Assert.Equal(new[] { "Für Elise", "Greensleeves", "Gymnopédie No.1", "Humoresque", "Jingle Bells", "Ode to Joy", "Oh! Susanna", "Twinkle Twinkle Little Star" }, Rows());
		TestGame.Do("call SongsBook.SortSongsData artist");
		Assert.Equal(new[] { "Beethoven", "Beethoven", "Dvořák", "Foster", "Pierpont", "Satie Érik", "Traditional", "Traditional" }, Cells().Select(c => c.lblSinger.text));
	}

	[Fact]
	public void SearchIgnoresAccentsAndCaseAndMayFindNothing()
	{
		TestGame.Start();
		TestGame.Do("type SongBookScreen/inputField fur");
		TestGame.Do("call SongsBook.ActionInputFieldSearchSong");
		// fur finds Für Elise, DVORAK and Dvořák both find the song by Dvořák, so case and accents
		// are ignored, and zzz leaves the list empty.
		Assert.Equal(new[] { "Für Elise" }, Rows());
		TestGame.Do("type SongBookScreen/inputField DVORAK");
		TestGame.Do("call SongsBook.ActionInputFieldSearchSong");
		Assert.Equal(new[] { "Humoresque" }, Rows());
		TestGame.Do("type SongBookScreen/inputField Dvořák");
		TestGame.Do("call SongsBook.ActionInputFieldSearchSong");
		Assert.Equal(new[] { "Humoresque" }, Rows());
		TestGame.Do("type SongBookScreen/inputField zzz");
		TestGame.Do("call SongsBook.ActionInputFieldSearchSong");
		Assert.Empty(Rows());
	}

	[Fact]
	public void CategoryButtonJumpsToItsHeaderAndAllSongsListsEverySong()
	{
		TestGame.Start();
		CategoryButtons().First(c => Label(c) == "Classical").GetComponent<Button>().onClick.Invoke();
		Assert.Equal("[Classical(4)]", Rows()[0]);
		TestGame.Do("tap AllSongs");
		Assert.StartsWith("[All Songs", Rows()[0]);
		// Both sides are sorted before the comparison, so only the contents of All Songs are
		// checked, not their order.
		Assert.Equal(SharedData.listsong.Select(s => s.Namesong).OrderBy(s => s), Rows().Skip(1).OrderBy(s => s));
		TestGame.Do("tap Classical");
		Assert.Equal("[Classical(4)]", Rows()[0]);
	}

	[Fact]
	public void ScrollRecyclesRowsAndHighlightFollows()
	{
		TestGame.Start();
		TestGame.Do("call LoopVerticalScrollRect.ScrollBy 700");
		// After the scroll the first row object is no longer the one named 0, and there are fewer
		// row objects than the list's totalCount, so rows are reused.
		Assert.NotEqual("0", Book.contentTf.GetChild(0).name);
		Assert.True(Book.contentTf.childCount < Book.loopScrollRectSongsData.totalCount);
		// Only the category whose section is in view, here Folk, is highlighted.
		Assert.Equal(new[] { "Folk" }, CategoryButtons().Where(c => c.GetComponent<CategoryCallBackCellHandle>().highlight.activeSelf).Select(Label));
	}

	[Fact]
	public void PickFreeOwnedAndPricedSongs()
	{
		TestGame.Start();
		// Jingle Bells is free, so one tap buys it and opens SelectMod.
		TapRow("Jingle Bells");
		Assert.Equal("SelectMod", Current());
		Assert.True(Store.IsPurchased("jinglebells"));
		BackToSongBook();
		// The owned song now heads the list under its own header with a count of 1, and its row
		// shows the star object and hides the play object.
		Assert.Equal(new[] { "[我的乐曲(1)]", "Jingle Bells" }, Rows().Take(2));
		Assert.True(Row("Jingle Bells").objStar.activeSelf);
		Assert.False(Row("Jingle Bells").objPlay.activeSelf);
		TapRow("Jingle Bells");
		Assert.Equal("SelectMod", Current());
		Assert.DoesNotContain("PopUpBuy", TestGame.Screen());
		BackToSongBook();
		TapRow("Für Elise");
		Assert.Equal("SongBookScreen", Current());
		// A tap on a priced song keeps the song book open and shows the buy popup with a price of
		// 20, without buying the song.
		Assert.Contains("PopUpBuy/Command: 你想买这首歌吗 20 硬币?", TestGame.Screen());
		Assert.False(Store.IsPurchased("furelise"));
	}

	[Fact]
	public void BuyWithEnoughIsSavedAndWithTooLittleChangesNothing()
	{
		TestGame.Start();
		TapRow("Für Elise");
		TestGame.Do("call PopUpBuyItem.BuyItemWithRuby");
		// 50 rubies minus the 20 for Für Elise leaves 30.
		Assert.Equal(30, Store.GetRubyBalance());
		Assert.True(Store.IsPurchased("furelise"));
		Assert.Equal("SelectMod", Current());
		BackToSongBook();
		TapRow("Humoresque");
		TestGame.Do("call PopUpBuyItem.BuyItemWithCoin");
		// Humoresque costs 80, more than the 50 coins, so the balance, the ownership and the
		// screen all stay as they were.
		Assert.Equal(50, Store.GetCoinBalance());
		Assert.False(Store.IsPurchased("humoresque"));
		Assert.Equal("SongBookScreen", Current());
		// After the restart the purchase and the new balance are still there, so both were written
		// to disk.
		TestGame.Restart();
		Assert.True(Store.IsPurchased("furelise"));
		Assert.Equal(30, Store.GetRubyBalance());
	}

	[Fact]
	public void RubyPackUnpaidGivesNoRubies()
	{
		TestGame.Start();
		TapRow("Humoresque");
		TestGame.Do("tap BuyRubyPack");
		Assert.Equal("InAppPurchase", Current());
		TestGame.Do("tap SmallPack");
		// The pack is never paid for, so the balance stays at the starting 50 rubies.
		Assert.Equal(50, Store.GetRubyBalance());
	}

	[Fact]
	public void VipButtonUnpaidLeavesVipOffAndTheButtonShown()
	{
		TestGame.Start();
		SharedData.Songmodel = SharedData.listsong[0];
		TestGame.Do("call SceneController.ChangeScene Result");
		TestGame.Do("tap BuyVIP");
		Assert.False(StoreControl.buyVIP);
		Assert.NotNull(GameObject.Find("BuyVIP"));
	}

	[Fact]
	public void RestoreSaysNoneRestored()
	{
		TestGame.Start();
		TestGame.Do("call SideMenuCtrl.ShowMenu");
		TestGame.Do("tap MainMenu/sideMenu/InAppPurchase");
		TestGame.Do("tap InAppPurchase/Restore");
		Assert.Contains("PopUpRestore/commandRestoreTxt: 已恢复 0 项购买", TestGame.Screen());
		Assert.False(StoreControl.buyVIP);
	}

	[Fact]
	public void NewStoreStartsAtFiftyIsSavedAndAnOwnedSongIsNotSoldAgain()
	{
		TestGame.Start();
		Assert.Equal(50, Store.GetRubyBalance());
		Assert.Equal(50, Store.GetCoinBalance());
		Application.Quit();
		// Quitting writes the store to a file named storemodel in the persistent data folder.
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "storemodel")));
		Store.GiveItem("odetojoy");
		string answer = null;
		// Buying an item that is already owned answers Already Purchased through the callback and
		// charges nothing.
		Store.BuyItemWithIDByRuby("odetojoy", (ok, message) => answer = message);
		Assert.Equal("Already Purchased", answer);
		Assert.Equal(50, Store.GetRubyBalance());
	}

	[Fact]
	public void NewCatalogueVersionAddsNewSongsAndDropsRemovedOnes()
	{
		TestGame.Start(true, () => GenericSaveLoad.SaveObjectToFile(new StoreModel
		{
			version = 1, rubyBalance = 7, coinBalance = 9,
			listSongs = new List<StoreItemModel> { new StoreItemModel { id = "odetojoy", isBought = true }, new StoreItemModel { id = "gone", isBought = true } }
		}, "storemodel"));
		// Saved ids that are not in the catalogue, such as gone, are dropped, and the saved
		// balance of 7 is kept; jinglebells, which is not in the save, is still known to the store
		// and affordable with 7.
		Assert.Equal(new[] { "odetojoy" }, Store.GetIdPurchasedList());
		Assert.Equal(7, Store.GetRubyBalance());
		Assert.True(Store.CanAffordItemByRuby("jinglebells"));
	}
}
