/*
 * Covers piano instruments fetched from a CDN whose URLs the UNITY_URL_MAP variable redirects to
 * the example pianos folder, a dead path or a local HTTP server. It also covers the file helpers,
 * cached asset loading, notification setup, the audio visualizer, star display, Android buttons
 * and purchase marks. Map builds the redirect list, Open shows the chooser and waits for the three
 * pianos, and Items, Names and Choose read and click the list rows. Until steps frames because
 * downloads end on other threads. Dispose clears the map so no test inherits another test's
 * redirects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Caltevia.Games.MagicPiano;
using Caltevia.MagicPiano.Store;
using Caltevia.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PianoTests : IDisposable
{
	const string Cdn = "https://cdn.example/intrusment/";

	static string Pianos([CallerFilePath] string here = "")
	{
		return Path.Combine(Path.GetDirectoryName(here), "..", "example", "pianos");
	}

	// the server is the sample folder; first maps some URLs elsewhere
	static void Map(string first = "")
	{
		// Entries are "prefix=target;" pairs. An entry passed in first is written before the
		// CDN-wide one, so it takes over for that URL. For example, MusicBox.zip can point to a
		// missing file while the rest still resolves.
		Environment.SetEnvironmentVariable("UNITY_URL_MAP", first + Cdn + "=file://" + Pianos() + "/");
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("UNITY_URL_MAP", null);
	}

	// downloads finish on other threads
	static void Until(Func<bool> cond)
	{
		// Makes up to 2000 tries of 5 ms plus a frame, about ten seconds, before the assert fails.
		for (int i = 0; i < 2000 && !cond(); i++)
		{
			Thread.Sleep(5);
			EngineHost.RunFrame();
		}
		Assert.True(cond());
	}

	static bool Shows(string text)
	{
		return TestGame.Screen().Contains(text);
	}

	// the listed pianos (with child mark active: 2 choose, 3 current)
	static IEnumerable<Transform> Items(int mark = 0)
	{
		Transform list = GameObject.Find("ChoosePiano/list").transform;
		// Keeps the active rows whose child at index mark is active. Child 0 is the name label, so
		// mark 0 lists every shown piano.
		return Enumerable.Range(0, list.childCount).Select(list.GetChild).Where(t => t.gameObject.activeSelf && t.GetChild(mark).gameObject.activeSelf);
	}

	static string Names(int mark = 0)
	{
		return string.Join(",", Items(mark).Select(t => t.GetChild(0).GetComponent<Text>().text));
	}

	static void Open()
	{
		TestGame.Do("call SongsBook.OnChoosePianoBtnTap");
		Until(() => Names() == "Grand Piano,Music Box,Toy Piano");
	}

	static void Choose(string piano)
	{
		// Clicks the choose button directly. Single throws if the piano is not offered for
		// choosing, such as the current one.
		Items(2).Single(t => t.GetChild(0).GetComponent<Text>().text == piano).GetChild(2).GetComponent<Button>().onClick.Invoke();
	}

	[Fact]
	public void ListFromServerIsSavedAndServesWhenDownloadFails()
	{
		Map();
		TestGame.Start();
		Open();
		// Grand Piano is current at first, and the list shows a description and no loading text.
		Assert.Equal("Grand Piano", Names(3));
		Assert.True(Shows("/description: Small and bright"));
		Assert.False(Shows("Loading..."));
		byte[] saved = FileUtilities.LoadFile("pianointrusment");
		Map(Cdn + "=file:///nowhere/;");
		// The saved list is written back through the Start callback, so the second run has only
		// that file and an unreachable CDN, yet it still lists all three pianos.
		TestGame.Start(true, () => FileUtilities.SaveFile(saved, "pianointrusment"));
		Open();
		TestGame.Do("tap ChoosePiano/Close");
		Assert.Equal("SongBookScreen", SSSceneManager.Instance.currentScreen);
	}

	[Fact]
	public void ChosenPianoIsDownloadedSavedAndPlayedThenLoadedFromFile()
	{
		Map();
		TestGame.Start();
		Open();
		Choose("Music Box");
		Until(() => Names(3) == "Music Box");
		// The chosen piano is saved under its name without spaces, and its notes play with its own
		// sample names.
		Assert.True(FileUtilities.IsFileExist("MusicBox"));
		TouchSoundEffectManager.Instance.PlayNote(61);
		Assert.Equal("musicbox61", AudioSource.lastPlayed.name);
		// With the zip unreachable, choosing Music Box again has to be served from the saved file.
		Map(Cdn + "MusicBox.zip=file:///nowhere;");
		Choose("Grand Piano");
		Assert.Equal("Grand Piano", Names(3));
		// Choosing Grand Piano moves the choose button from it to the other two.
		Assert.Equal("Music Box,Toy Piano", Names(2));
		Choose("Music Box");
		Until(() => Names(3) == "Music Box");
	}

	[Fact]
	public void FailedDownloadOpensPopUpAndCancelDropsDownload()
	{
		Map(Cdn + "MusicBox.zip=file:///nowhere;");
		TestGame.Start();
		Open();
		Choose("Music Box");
		Until(() => Shows("PopUpFailConnectFB/Message"));
		TestGame.Do("tap PopUpFailConnectFB/OK");
		Assert.False(Shows("PopUpFailConnectFB"));
		Choose("Toy Piano");
		Assert.NotNull(GameObject.Find("ChoosePiano/downloadProgress"));
		TestGame.Do("tap ChoosePiano/downloadProgress/Cancel");
		// After Cancel the download still finishes and is saved, but Grand Piano stays current and
		// the progress panel is gone. Music Box still fails afterwards, so the earlier failure is
		// not remembered as a success.
		Until(() => FileUtilities.IsFileExist("ToyPiano"));
		Assert.Equal("Grand Piano", Names(3));
		Assert.Null(GameObject.Find("ChoosePiano/downloadProgress"));
		Choose("Music Box");
		Until(() => Shows("PopUpFailConnectFB/Message"));
	}

	[Fact]
	public void DownloadThatNeverAnswersTimesOutOnce()
	{
		// Port 0 lets the OS pick a free port, and the probe is closed so that HttpListener can
		// bind to it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		try
		{
			// The request is accepted but not answered, so the download hangs.
			var request = server.GetContextAsync();
			Map(Cdn + "MusicBox.zip=http://127.0.0.1:" + port + "/MusicBox.zip;");
			TestGame.Start();
			Open();
			Choose("Music Box");
			Until(() => Shows("proDown/percentTxt: 0%"));
			Assert.True(request.Wait(5000));
			TestGame.Do("wait 14");
			Assert.False(Shows("PopUpFailConnectFB"));
			// The timeout falls between 14 and 15.5 seconds of game time.
			TestGame.Do("wait 1.5");
			Assert.True(Shows("PopUpFailConnectFB"));
			TestGame.Do("tap PopUpFailConnectFB/OK");
			// A late 500 answer after the timeout must not raise a second popup or change the
			// current piano. At least 101 frames are run to give it the chance.
			request.Result.Response.StatusCode = 500;
			request.Result.Response.Close();
			int frames = 0;
			Until(() => ++frames > 100);
			Assert.False(Shows("PopUpFailConnectFB"));
			Assert.Equal("Grand Piano", Names(3));
		}
		finally
		{
			server.Close();
		}
	}

	[Fact]
	public void WhatIsSavedLoadsBackAndMissingFilesGiveNothing()
	{
		TestGame.Start();
		// AddObjectToFile appends to a list stored under the name. The second model's unset
		// minNote reads back as 0.
		GenericSaveLoad.AddObjectToFile(new PianoModel { pianoName = "Music Box", minNote = 60 }, "pianos");
		GenericSaveLoad.AddObjectToFile(new PianoModel { pianoName = "Toy" }, "pianos");
		List<PianoModel> back = GenericSaveLoad.LoadObjectFromFile<List<PianoModel>>("pianos");
		Assert.Equal("Music Box 60,Toy 0", string.Join(",", back.Select(x => x.pianoName + " " + x.minNote)));
		Assert.Null(GenericSaveLoad.LoadObjectFromFile<List<PianoModel>>("none"));
		Assert.Null(FileUtilities.LoadFile("none"));
		Assert.False(FileUtilities.IsFileExist("none"));
		string path = PianoUtils.SaveFile("cache", "song", "json", new byte[] { 1, 2 });
		Assert.Equal(new byte[] { 1, 2 }, FileUtilities.LoadFile(path, true));
		Assert.Equal(new[] { "song.json" }, PianoUtils.GetMySongs("cache"));
		PianoUtils.deleteFile("cache", "song", "json");
		Assert.False(PianoUtils.checkFileExited("cache", "song", "json"));
		Assert.Null(PianoUtils.LoadFile("cache", "song", "json"));
		// Once the only file is deleted, GetMySongs gives null rather than an empty array.
		Assert.Null(PianoUtils.GetMySongs("cache"));
		PianoUtils.SaveStringToFile("cache", "note", "txt", "hi");
		// SaveStringToFile writes a line, ending the text with the platform newline.
		Assert.Equal("hi" + Environment.NewLine, File.ReadAllText(PianoUtils.getiPhoneDocumentsPath("cache", "note", "txt")));
	}

	[Fact]
	public void LoadAssetAnswersAndCachesByVersion()
	{
		TestGame.Start();
		string file = FileUtilities.GetWritablePath("asset.bin"), url = "file://" + file;
		List<string> got = new List<string>();
		// The file does not exist yet, so this load fails.
		LoadAsset.shared().loadAsset(url, null, e => got.Add("fail"), w => got.Add("ok"));
		Until(() => got.Count == 1);
		foreach (string v in new[] { "1one", "1two", "2two" })
		{
			File.WriteAllText(file, v.Substring(1));
			// The first character is the version and the rest is the content. "1one" fetches
			// "one", "1two" still answers "one" from the version-1 cache, and "2two" fetches
			// "two". A failure would add its message through got.Add.
			LoadAsset.shared().loadAssetAndCache(url, v[0] - '0', null, got.Add, w => got.Add(w.text));
			int n = got.Count;
			Until(() => got.Count > n);
		}
		Assert.Equal("fail,one,one,two", string.Join(",", got));
		TextWriter stdout = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		LoadAsset.shared().deleteCachedAssetFile(url, 1);
		LoadAsset.shared().deleteCachedAssetFile(url + "x", 1);
		// Delete reports on standard output. A URL with nothing cached logs an error instead of
		// throwing.
		Until(() => log.ToString().Contains("Deleted : " + url + "\n") && log.ToString().Contains("Error in delete file : " + url + "x"));
		Console.SetOut(stdout);
		// the deleted version is fetched again
		File.WriteAllText(file, "three");
		LoadAsset.shared().loadAssetAndCache(url, 1, null, got.Add, w => got.Add(w.text));
		Until(() => got.Count == 5);
		Assert.Equal("three", got[4]);
	}

	[Fact]
	public void NotificationsStartWithIdsAndAreSkippedWithout()
	{
		TestGame.Start();
		OneSignal.handler = null;
		NotificationHelper n = new GameObject("Notifications").AddComponent<NotificationHelper>();
		// Without ids nothing is registered with OneSignal.
		n.Initialize("", null);
		Assert.Null(OneSignal.handler);
		n.Initialize("app", "1234");
		Assert.Equal("app 1234", OneSignal.appId + " " + OneSignal.projectNumber);
		Assert.NotNull(OneSignal.handler);
	}

	[Fact]
	public void BarsFollowTheSpectrumScreensScaleAndParticlesExpire()
	{
		TestGame.Start();
		AudioVizualization viz = new GameObject("Viz").AddComponent<AudioVizualization>();
		viz.Vizualization = Kit.Prefab(new GameObject("Bar"));
		AudioSource music = new GameObject("Music").AddComponent<AudioSource>();
		music.clip = new AudioClip();
		music.Play();
		// The expected values below are for this 1024x768 screen: scale 0.75, and the board moved
		// 2.025 down from y 1.
		Screen.SetResolution(1024, 768, true);
		GameObject board = new GameObject("Board");
		board.transform.position = new Vector3(0, 1, 0);
		board.AddComponent<AutoScaleYByScreen>();
		GameObject spark = new GameObject("Spark");
		// The object is inactive while the component is added, so lifeTime is set before Unity
		// runs its Awake. Activation then starts the 0.5 s life, so the spark is alive at 0.4 s
		// and gone by 0.6 s.
		spark.SetActive(false);
		spark.AddComponent<RemoveParticle>().lifeTime = 0.5f;
		spark.SetActive(true);
		TestGame.Do("wait 0.4");
		float[] spectrum = AudioListener.GetSpectrumData(1024, 0, FFTWindow.Hamming);
		// Each of the first 50 bars is 20 times its spectrum value in height. After the music
		// stops, all of them drop to 0.
		Assert.Equal(spectrum.Take(50).Select(v => v * 20), viz.cubes.Select(c => c.transform.localScale.y));
		Assert.Equal(new Vector3(0.75f, 0.75f, 1), board.transform.localScale);
		Assert.Equal(1 - 2.025f, board.transform.position.y, 4);
		Assert.True(spark != null);
		music.Stop();
		TestGame.Do("wait 0.2");
		Assert.All(viz.cubes, c => Assert.Equal(0, c.transform.localScale.y));
		Assert.True(spark == null);
	}

	[Fact]
	public void StarsLightAndroidButtonsCallActivityAndPurchasesAreOwned()
	{
		TestGame.Start();
		SharedData.Songmodel = new SongDataModel { Namesong = "Tune" };
		SharedData.score = 10;
		(SharedData.rank, SharedData.numStar) = (Rank.Easy, 2);
		// Best scores for the song named Tune are saved as Easy with 2 stars and Hard with 3.
		SharedData.SaveNewBestScore();
		(SharedData.rank, SharedData.numStar) = (Rank.Hard, 3);
		SharedData.SaveNewBestScore();
		GameObject row = Kit.Root("Row");
		CreateStarForListSong stars = row.AddComponent<CreateStarForListSong>();
		stars.nameSong = Kit.Text(row, "name", "Tune");
		// medals is the row's fourth child and holds three mods of three stars each. All the stars
		// are switched off before the row is activated.
		GameObject medals = new[] { "a", "b", "c", "medals" }.Select(n => Kit.Child(row, n)).ToArray()[3];
		GameObject[][] mods = Enumerable.Range(0, 3).Select(m => Kit.Child(medals, "mod" + m)).Select(mod => Enumerable.Range(0, 3).Select(i => Kit.Child(mod, "star" + i)).ToArray()).ToArray();
		Array.ForEach(mods.SelectMany(m => m).ToArray(), s => s.SetActive(false));
		(stars.starEasy, stars.starMedium, stars.starHard) = (new GameObject[3], new GameObject[3], new GameObject[3]);
		row.SetActive(true);
		// Activating the row lights the stars by mode: 2 for Easy, 0 for Medium and 3 for Hard.
		Assert.Equal("2 0 3", string.Join(" ", mods.Select(m => m.Count(s => s.activeSelf))));
		SceneController.Instance.ChangeScene("Setting");
		TestGame.Do("wait 0.1");
		AndroidJavaObject.calls.Clear();
		foreach (string b in new[] { "Rate", "License", "Privacy" })
		{
			TestGame.Do("tap Setting/" + b);
		}
		// The argument text is stripped from each call, so only the method names are compared.
		Assert.Equal("setUnityText3 setUntyyisi setUntyxuke", string.Join(" ", AndroidJavaObject.calls.Select(c => c.Replace("(This is Unity info.)", ""))));
		// Ids are comma separated, and an unlisted song stays unpurchased.
		StoreControl.MarkItemAsPurchased("furelise,humoresque");
		Assert.Equal("True True False", string.Join(" ", new[] { "furelise", "humoresque", "greensleeves" }.Select(StoreHelper.Instance.IsPurchased)));
	}
}
