/*
 * Keeps the player's achievement list in one persistent component. At start it reads definitions
 * from the bundled JSON asset when the device has network, or the locally saved list when offline,
 * and merges saved progress by achievement name. After each song, CheckCollectedAchievement
 * credits requirements from the shared rank, note streak and star count. The manager's unlock and
 * progress events then trigger SaveAchievementsCollection, which writes the whole list to the
 * logged-in Parse user and always to the local profile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;
using System;
using Parse;



public class AchievementsControler : MonoBehaviour
{
    public AchievementsManagers achManager = new AchievementsManagers();
    bool timeoutServer;
    float timeOut = 50f;
    float timer = 0;
    public TextAsset achievementJson;

    public bool test;


    #region Singleton

    static AchievementsControler instance;
    public static AchievementsControler Instance
    {
        get
        {
            // Finds the scene instance lazily on first access; if none exists it logs a warning
            // and returns null, so callers must handle null.
            if (instance == null)
            {
                instance = FindObjectOfType<AchievementsControler>();
                if (instance == null)
                {
                    Debug.LogWarning("achievements instance is null");
                }
            }
            return instance;
        }
    }


    #endregion Singleton
    // Start is called before the first frame update
    void Start()
    {
        // Only one instance survives. A later duplicate removes just this component, not its
        // GameObject, while the first instance persists across scene loads.
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }
        else if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }

        // The list starts empty so that parsing only adds to a fresh list.
        achManager._achievements = new List<Achievement>();

        // Offline, the saved list is used as is. Online, definitions are parsed from the bundled
        // asset one frame later, so the list stays empty until then.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            achManager._achievements = AchievementsHelper.LoadAchievement();
        }
        else
        {
            StartCoroutine(DownloadAchievements());
        }
        // Handlers are attached immediately, before the coroutine fills the list.
        ProgessingAchievement();

    }
    void ProgessingAchievement()
    {
        // Removing each handler before adding it keeps a single subscription if this runs again.
        achManager.OnAchievementUnlocked -= OnAchievementUnlocked;
        achManager.OnAchievementUnlocked += OnAchievementUnlocked;

        achManager.OnAchievementProgess -= OnAchievementProgess;
        achManager.OnAchievementProgess += OnAchievementProgess;
    }void UpdateAchievement(List<Achievement> listAchUpdate)
    {
        achManager._achievements = SharedData.GetUserProfile().AchievementsCollection;

    }

    void OnAchievementUnlocked(Achievement obj)
    {
        Debug.Log("complete OnAchievementUnlocked");
        // Every unlock or progress step saves the entire list, not only the changed achievement.
        SaveAchievementsCollection(achManager._achievements);
    }

    void OnAchievementProgess(Achievement obj)
    {
        Debug.Log("complete OnAchievementProgess");

        SaveAchievementsCollection(achManager._achievements);
    }
    public void SaveAchievementsCollection(List<Achievement> _listAchForSave)
    {
        Debug.Log("save Achievements Progess");

        // The cloud save is skipped when no Parse user is logged in. SaveAsync is not awaited, so
        // failures inside its returned task never reach this catch.
        if (ParseUser.CurrentUser != null)
        {
            try
            {
                ParseUser.CurrentUser["ach"] = GenericSaveLoad.ParseObjectToJson<List<Achievement>>(_listAchForSave);
                ParseUser.CurrentUser.SaveAsync();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        // The local profile is written in every case, so progress is kept even without a cloud
        // save.
        var _userprofile = SharedData.GetUserProfile();
        _userprofile.AchievementsCollection = _listAchForSave;
        SharedData.SaveUserProfile(_userprofile);
        Debug.Log("complesave");
    }
    IEnumerator DownloadAchievements()
    {
        var jsonArr = JSONArray.Parse(achievementJson.text.Trim());

        // Waits one frame after parsing the text, before building the achievements.
        yield return null;

        ParseJsonAch(jsonArr);



    }
    void ParseJsonAch(JSONArray jsonArr)
    {
        for (int i = 0; i < jsonArr.Length; ++i)
        {
            Achievement newAchievement = new Achievement();

            newAchievement.ID = (int)jsonArr[i].Obj["id"].Number;

            newAchievement.Name = jsonArr[i].Obj["name"].Str;

            newAchievement.Description = jsonArr[i].Obj["description"].Str;
            try
            {
                // Requirement names match the enum case-insensitively. An unknown name falls back
                // to RequirementType.Null, so one bad entry does not stop the loop.
                newAchievement.Requirement = (RequirementType)Enum.Parse(typeof(RequirementType), jsonArr[i].Obj["requirement"].Str, true);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                newAchievement.Requirement = RequirementType.Null;
            }



            // Saved progress, looked up by name, overrides the JSON unlocked flag; without it,
            // progress starts at zero.
            if (AchievementsHelper.LoadAchievementsCollection(newAchievement.Name) != null)
            {
                newAchievement.IsUnlocked = AchievementsHelper.LoadAchievementsCollection(newAchievement.Name).IsUnlocked;
                newAchievement.CollectedRequirementsCount = AchievementsHelper.LoadAchievementsCollection(newAchievement.Name).CollectedRequirementsCount;
            }
            else
            {
                newAchievement.CollectedRequirementsCount = 0;
                newAchievement.IsUnlocked = jsonArr[i].Obj["isunlocked"].Boolean;
            }


            newAchievement.NumberOfRequirements = (int)jsonArr[i].Obj["numberofrequirements"].Number;


            newAchievement.RubyReward = (int)jsonArr[i].Obj["rubyreward"].Number;
            achManager.AddAchievement(newAchievement);



        }
        // The merged list is stored locally so that the offline path can load it next time.
        AchievementsHelper.SaveAchievement(achManager._achievements);
    }
    public void CheckCollectedAchievement()
    {
        achManager.CollectRequirement(RequirementType.PlaySongCollected, 1);
        if (SharedData.rank == Caltevia.Games.MagicPiano.Rank.Hard)
        {
            achManager.CollectRequirement(RequirementType.DifficultyHardCollected, 1);
        }
        // Thresholds are inclusive and stack: a streak of 55 on Hard credits the 20 and 50 streak
        // goals plus both Hard streak goals, each by 1.
        if (SharedData.noteStreak >= 20)
        {
            achManager.CollectRequirement(RequirementType._20StreaksInASong, 1);
        }
        if (SharedData.noteStreak >= 50)
        {
            achManager.CollectRequirement(RequirementType._50StreaksInASong, 1);
        }
        if (SharedData.noteStreak >= 20 && SharedData.rank == Caltevia.Games.MagicPiano.Rank.Hard)
        {
            achManager.CollectRequirement(RequirementType._20StreaksInHardMod, 1);
        }
        if (SharedData.noteStreak >= 50 && SharedData.rank == Caltevia.Games.MagicPiano.Rank.Hard)
        {
            achManager.CollectRequirement(RequirementType._50StreaksInHardMod, 1);
        }
        if (SharedData.numStar >= 3)
        {
            achManager.CollectRequirement(RequirementType._3StarInASong, 1);
        }
        if (SharedData.numStar >= 3 && SharedData.rank == Caltevia.Games.MagicPiano.Rank.Hard)
        {
            achManager.CollectRequirement(RequirementType._3StarInHardMod, 1);
        }
    }


    /// <summary>
    /// Returns the manager's own list reference, so callers that modify it change the live
    /// achievements.
    /// </summary>
    public List<Achievement> GetAch()
    {
        return achManager._achievements;
    }
}
