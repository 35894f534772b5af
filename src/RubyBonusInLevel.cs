/*
 * Pairs a level with the ruby bonus it grants; the properties only wrap the public fields, which
 * remain the values Unity serializes.
 */
using UnityEngine;
using System;

[System.Serializable]
public class RubyBonusInLevel
{
    public int level;
    public int rubyBonus;
    public RubyBonusInLevel()
    {
    }

    public int Level
    {
        get
        {
            return this.level;
        }

        set
        {
            this.level = value;
        }
    }

    public int RubyBonus
    {
        get
        {
            return this.rubyBonus;
        }

        set
        {
            this.rubyBonus = value;
        }
    }
}
