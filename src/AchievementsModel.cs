/*
 * Serializable achievement record with an id, a name and an icon link, plus a ScriptableObject
 * asset that holds a versioned list of these records.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class AchievementsModel
{
    public AchievementsModel()
    {
    }

    public int idAchievement
    {
        get;
        set;
    }

    public string achievementName
    {
        get;
        set;
    }

    public string linkIconAchievement
    {
        get;
        set; 
    }
}[System.Serializable]
public class ListAchievements : ScriptableObject
{
	public int version;
	public List<AchievementsModel> achms;
    public ListAchievements()
    {
    }
}
