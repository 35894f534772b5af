/*
 * Achievement storage: the list in a local file, the saved progress in the user profile, icons
 * from files, and the ruby reward of a claim.
 */
using System.Collections.Generic;
using Caltevia.MagicPiano.Store;

public static class AchievementsHelper
{
	static readonly string ACH_FILE_NAME = "achievements";

	// The latest saved list: the profile's collection when there is one, else the file.
	public static List<Achievement> LoadAchievement()
	{
		List<Achievement> collection = SharedData.GetUserProfile().AchievementsCollection;
		if (collection != null)
		{
			return collection;
		}
		return GenericSaveLoad.LoadObjectFromFile<List<Achievement>>(ACH_FILE_NAME) ?? new List<Achievement>();
	}

	public static void SaveAchievement(List<Achievement> achievements)
	{
		GenericSaveLoad.SaveObjectToFile(achievements, ACH_FILE_NAME);
	}

	public static Achievement LoadAchievementsCollection(string name)
	{
		List<Achievement> collection = SharedData.GetUserProfile().AchievementsCollection;
		return collection == null ? null : collection.Find(a => a.Name == name);
	}

	public static byte[] LoadIconAchievements(string name)
	{
		return FileUtilities.LoadFile(name + ".png");
	}

	public static void Reward(Achievement ach)
	{
		StoreHelper.Instance.GiveRuby(ach.RubyReward);
	}
}
