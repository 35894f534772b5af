/*
 * Player profile holding Facebook id, name, avatar link, experience, achievements, daily challenge
 * score and an inventory string, each exposed through a property over a public field. Coin and
 * Ruby are not stored in the object: their getters query StoreHelper.Instance on every read.
 * Saving the profile therefore never captures the balances, and they work only once the store
 * helper exists.
 */
using System.Collections.Generic;
using System;
using Caltevia.MagicPiano.Store;

[Serializable]
public class UserProfille
{
    public string fbID;
    public string userName;
    public string linkImgAvata;

    public int exp;
    //Cac achivement duoc unlock
    public List<Achievement> achievementsCollection;
    //Score bai hat daily
    public int scoreOnSongDailyChallenge;
    //Tat ca cac item tren forge
    public string inventory;

    public UserProfille()
    {
    }

    public string FbID
    {
        get
        {
            return this.fbID;
        }

        set
        {
            this.fbID = value;
        }
    }

    public string UserName
    {
        get
        {
            return this.userName;
        }

        set
        {
            this.userName = value;
        }
    }

    public string LinkImgAvata
    {
        get
        {
            return this.linkImgAvata;
        }

        set
        {
            this.linkImgAvata = value;
        }
    }

    /// <summary>
    /// The getter returns StoreHelper's coin balance; nothing is kept in this object.
    /// </summary>
    public int Coin
    {
        get
        {
            return StoreHelper.Instance.GetCoinBalance();
        }

        set
        {
            StoreHelper.Instance.SetCoinBalance(value);
        }
    }

    /// <summary>
    /// Reads and writes go straight to StoreHelper's ruby balance.
    /// </summary>
    public int Ruby
    {
        get
        {
            return StoreHelper.Instance.GetRubyBalance();
        }

        set
        {
            StoreHelper.Instance.SetRubyBalance(value);
        }
    }
    public int Exp
    {
        get
        {
            return this.exp;
        }

        set
        {
            this.exp = value;
        }
    }

    /// <summary>
    /// May be null; the side menu then shows no achievement badge.
    /// </summary>
    public List<Achievement> AchievementsCollection
    {
        get
        {
            return this.achievementsCollection;
        }

        set
        {
            this.achievementsCollection = value;
        }
    }

    public int ScoreOnSongDailyChallenge
    {
        get
        {
            return this.scoreOnSongDailyChallenge;
        }

        set
        {
            this.scoreOnSongDailyChallenge = value;
        }
    }

    /// <summary>
    /// Held as a single string; its format is set by whichever code writes it.
    /// </summary>
    public string Inventory
    {
        get
        {
            return this.inventory;
        }

        set
        {
            this.inventory = value;
        }
    }
}
