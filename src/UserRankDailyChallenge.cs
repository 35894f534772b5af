/*
 * One leaderboard row for a daily challenge song: player name, avatar link and loaded sprite,
 * Facebook id, score and rank.
 */
using UnityEngine;

public class UserRankDailyChallenge
{
    public UserRankDailyChallenge()
    {
    }

    public string idsong
    {
        get;
        set;
    }

    public string playerName
    {
        get;
        set;
    }

    public string linkAvatar
    {
        get;
        set;
    }

    public string fbID
    {
        get;
        set;
    }

    public Sprite sprite
    {
        get;
        set;
    }

    public int score
    {
        get;
        set;
    }

    public int rank
    {
        get;
        set;
    }
}
