/*
 * Best-score record for one song, plus a versioned list of such records.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class SongBestScore
{
    public string mySong;
    /// <summary>
    /// The song list reads slots 3, 4 and 5 as the bronze, silver and gold counts, so the array
    /// needs at least six entries.
    /// </summary>
    public int[] bestScore;
    public SongBestScore()
    {
    }

    public string MySong
    {
        get
        {
            return mySong;
        }

        set
        {
            mySong = value;
        }
    }

    public int[] BestScore
    {
        get
        {
            return bestScore;
        }

        set
        {
            bestScore = value;
        }
    }
}
public class SongBestScoreData {

    public List<SongBestScore> pointSongsLocal;

	public int version;
}
