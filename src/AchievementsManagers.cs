/*
 * Holds the achievement list and counts requirements towards it; an achievement that reaches its
 * number stays locked until the player claims it.
 */
using System;
using System.Collections.Generic;

public class AchievementsManagers
{
	public List<Achievement> _achievements = new List<Achievement>();
	public event Action<Achievement> OnAchievementProgess;
	public event Action<Achievement> OnAchievementUnlocked;

	public void AddAchievement(Achievement ach)
	{
		_achievements.Add(ach);
	}

	public void CollectRequirement(RequirementType type, int n)
	{
		foreach (Achievement ach in _achievements) {
			if (ach.Requirement != type || ach.CollectedRequirementsCount >= ach.NumberOfRequirements)
				continue;
			ach.CollectedRequirementsCount = Math.Min(ach.CollectedRequirementsCount + n, ach.NumberOfRequirements);
			if (OnAchievementProgess != null)
				OnAchievementProgess(ach);
			if (ach.CollectedRequirementsCount >= ach.NumberOfRequirements && OnAchievementUnlocked != null)
				OnAchievementUnlocked(ach);
		}
	}
}
