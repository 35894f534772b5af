/*
 * One achievement: what it asks for, how far the player got and the rubies it gives when claimed.
 */
using System;

[Serializable]
public class Achievement
{
	public int ID { get; set; }
	public string Name { get; set; }
	public string Description { get; set; }
	public RequirementType Requirement { get; set; }
	public bool IsUnlocked { get; set; }
	public int CollectedRequirementsCount { get; set; }
	public int NumberOfRequirements { get; set; }
	public int RubyReward { get; set; }
}
