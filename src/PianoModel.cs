/*
 * Describes the playable pianos: each PianoModel gives a name, description, key count, lowest note
 * and sample link, and PianoIntrusment holds the versioned list plus the selected piano.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class PianoModel
{
    public PianoModel()
    {
    }

    public int idPiano
    {
        get;
        set;
    }

    public string pianoName
    {
        get;
        set;
    }

    public string Decription
    {
        get;
        set;
    }

    public int keyBoardNumber
    {
        get;
        set;
    }

    public int minNote
    {
        get;
        set;
    }

    public string linkSample
    {
        get;
        set;
    }
}
[System.Serializable]
public class PianoIntrusment
{
    public PianoIntrusment()
    {
    }

    public List<PianoModel> listPiano
    {
        get;
        set;
    }

    public PianoModel currentPiano
    {
        get;
        set;
    } 

    public int version
    {
        get;
        set;
    }

    /// <summary>
    /// Matches by name alone, using case-sensitive ordinal comparison; throws if currentPiano, its
    /// name or other is null.
    /// </summary>
    public bool CompareCurrentIntrusment(PianoModel other)
    {
        return currentPiano.pianoName.Equals(other.pianoName);
    }
}
