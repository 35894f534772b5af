/*
 * Startup step that loads the bundled "songs" list from Resources and stores the highest song
 * Version as both the store version and the new-song version. It then initialises store data and
 * opens SongBookScreen if the "TutorialComple" flag is 1, otherwise Tutorial.
 */
using System.Collections.Generic;
using Caltevia.MagicPiano.Store;
using UnityEngine;

public class DemoLoading : SSController
{
	void Start()
	{
		SharedData.listsong = GenericSaveLoad.ParseJsonToObject<List<SongDataModel>>(Resources.Load<TextAsset>("songs").text);
		foreach (SongDataModel song in SharedData.listsong)
		{
			SharedData.versionStore = Mathf.Max(SharedData.versionStore, song.Version);
		}
		SharedData.versionNewSongs = SharedData.versionStore;
		StoreHelper.Instance.InitializeStoreData();
		SceneController.Instance.ChangeScene(PlayerPrefs.GetInt("TutorialComple", 0) == 1 ? "SongBookScreen" : "Tutorial", false);
	}
}
