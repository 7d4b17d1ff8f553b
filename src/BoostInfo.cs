/*
 * Keeps each booster's owned count and a prepared-for-play flag, persisted through SaveLoadHandler
 * under the BoosterKind name. GetBoostInfo loads the saved copy when one exists, and otherwise
 * builds a fresh one from BoostInfoSheet. A booster is readied with PrepareToPlay and consumed
 * with CheckUse; count changes and ResetState save.
 */
using DataSheet.GameData;
using UnityEngine;

public class BoostWrapper
{
    public static BoostInfo GetBoostInfo(int id)
    {
        BoostInfo boostInfo = null;
        string name = ((BoosterKind)id).ToString();
        if (!SaveLoadHandler.Exist(name))
        {
            // The sheet's amount column fills numberOfBoostCanBuy and the optional amount
            // parameter stays 0, so a fresh booster starts with none owned; it is not saved until
            // a later call changes it.
            boostInfo = new BoostInfo(id,
                BoostInfoSheet.Get(id).name,
                BoostInfoSheet.Get(id).description,
                BoostInfoSheet.Get(id).gemToBuy,
                BoostInfoSheet.Get(id).amount,
                BoostInfoSheet.Get(id).value);
        }
        else
        {
            boostInfo = SaveLoadHandler.Load<BoostInfo>(name);
        }
        return boostInfo;
    }
}

public class BoostInfo
{
    public BoosterKind id { get; private set; }
    public string name { get; private set; }
    private string _description;
    public int numberOfBoost { get; private set; }
    public int[] gemToBuy { get; private set; }
    public int[] numberOfBoostCanBuy { get; private set; }
    public int value;
    public BoostState state { get; private set; }

    public string Description
    {
        // value fills the {0} placeholder: a description "Adds {0} shield" with value 30 reads
        // "Adds 30 shield".
        get { return string.Format(_description, value); }
    }

    public enum BoostState
    {
        NotPrepare,
        Prepared,
    }

    public BoostInfo()
    {

    }

    public BoostInfo(int id, string name, string description,
        int[] gemToBuy, int[] numberOfBoostCanBuy, int value, int amount = 0)
    {
        this.id = (BoosterKind)id;
        this.name = name;
        _description = description;
        numberOfBoost = amount;
        this.gemToBuy = new int[gemToBuy.Length];
        System.Array.Copy(gemToBuy, this.gemToBuy, gemToBuy.Length);

        this.numberOfBoostCanBuy = new int[numberOfBoostCanBuy.Length];
        System.Array.Copy(numberOfBoostCanBuy, this.numberOfBoostCanBuy, numberOfBoostCanBuy.Length);

        this.value = value;
        state = BoostState.NotPrepare;
    }

    public void AddBoostNumber(int amount)
    {
        numberOfBoost += amount;
        Save();
    }

    public void MinusBoostNumber(int amount)
    {
        numberOfBoost -= amount;
        Save();
    }

    /// <summary>
    /// Works as a toggle: a prepared booster is unprepared and still returns true, while an
    /// unprepared one becomes prepared only when at least one is owned, otherwise false. Neither
    /// change is saved here.
    /// </summary>
    public bool PrepareToPlay()
    {
        if (state == BoostState.Prepared)
        {
            state = BoostState.NotPrepare;
            return true;
        }

        if (numberOfBoost > 0)
        {
            state = BoostState.Prepared;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Consumes one booster only when it was prepared, clearing the flag and saving through
    /// MinusBoostNumber; otherwise returns false and changes nothing.
    /// </summary>
    public bool CheckUse()
    {
        if (state == BoostState.Prepared)
        {
            state = BoostState.NotPrepare;
            MinusBoostNumber(1);
            return true;
        }

        return false;
    }

    public void ResetState()
    {
        state = BoostState.NotPrepare;
        Save();
    }

    public void Save()
    {
        SaveLoadHandler.Save(id.ToString(), this);
    }
}
