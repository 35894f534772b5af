/*
 * Data record for one daily challenge: list position, song name and id, singer, MIDI link,
 * description, reward amount, creation time and completion flag.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DailyChallengeModel
{
    public DailyChallengeModel()
    {
    }

    public int index
    {
        get;
        set;
    }

    public string songName
    {
        get;
        set;
    }

    public string idsongname
    {
        get;
        set;
    }

    public string singer
    {
        get;
        set;
    }

    public string linkMidi
    {
        get;
        set;
    }

    public string decription
    {
        get;
        set;
    }

    public int reward
    {
        get;
        set;
    }

    /// <summary>
    /// Holds DateTime.MinValue until assigned.
    /// </summary>
    public DateTime createdAt
    {
        get;
        set;
    }

    public bool isCompleted
    {
        get;
        set;
    }
}
