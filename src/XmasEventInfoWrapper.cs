/*
 * Turns rows of the Xmas event sheets into values: GetXmasReward maps a row's reward text to a
 * category string and an enum value inside an XmasReward. The other static methods read point
 * thresholds, bell counts and shop entries. The category strings produced here are the keys
 * XmasEventManager.ClaimReward switches on.
 */
using System;

public class XmasEventInfoWrapper
{
    public static XmasReward GetXmasReward(int id)
    {
        XmasReward xmasReward = null;
        string kind = string.Empty;
        int kindOfReward = -1;
        int number = XmasEventInfoSheet.Get(id).number;
        int numberOfKind = XmasEventInfoSheet.Get(id).numberOfKind;

        // Tests run in order and the first match wins, so a reward text such as ModuleWingman
        // lands in the GameUnit branch, not the Wingman one. Only this branch parses the enum from
        // the reward text itself rather than kindOfModule. Enum.Parse throws if the text names no
        // member, and a reward matching no branch returns null.
        if (XmasEventInfoSheet.Get(id).reward.Contains("Module"))
        {
            kind = "GameUnit";
            kindOfReward = (int)Enum.Parse(typeof(GameUnit), XmasEventInfoSheet.Get(id).reward);
            xmasReward = new XmasReward(kind, kindOfReward, number, numberOfKind);
        }
        else if (XmasEventInfoSheet.Get(id).reward.Contains("Chest"))
        {
            kind = "Chest";
            kindOfReward = (int)Enum.Parse(typeof(ChestKind), XmasEventInfoSheet.Get(id).kindOfModule);
            xmasReward = new XmasReward(kind, kindOfReward, number, numberOfKind);
        }
        else if (XmasEventInfoSheet.Get(id).reward.Contains("Device"))
        {
            kind = "DeviceKind";
            kindOfReward = (int)Enum.Parse(typeof(DeviceKind), XmasEventInfoSheet.Get(id).kindOfModule);
            xmasReward = new XmasReward(kind, kindOfReward, number, numberOfKind);
        }
        else if (XmasEventInfoSheet.Get(id).reward.Contains("Wingman"))
        {
            kind = "WingmanKind";
            kindOfReward = (int)Enum.Parse(typeof(WingmanKind), XmasEventInfoSheet.Get(id).kindOfModule);
            xmasReward = new XmasReward(kind, kindOfReward, number, numberOfKind);
        }
        else if (XmasEventInfoSheet.Get(id).reward.Contains("Aircraft"))
        {
            kind = "AircraftKind";
            kindOfReward = (int)Enum.Parse(typeof(AircraftKind), XmasEventInfoSheet.Get(id).kindOfModule);
            xmasReward = new XmasReward(kind, kindOfReward, number, numberOfKind);
        }

        return xmasReward;
    }

    public static int[] GetPointEachDatum()
    {
        // Reads ids 0 to count-1, so sheet ids must be contiguous from 0; GetCurrentDatum scans
        // this array in order.
        int length = XmasEventInfoSheet.GetDictionary().Count;
        int[] arr = new int[length];
        for (int i = 0; i < length; i++)
        {
            arr[i] = XmasEventInfoSheet.Get(i).point;
        }

        return arr;
    }

    public static int GetNumberOfBellWhenCompleteMission(string mission)
    {
        return XmasEventRewardSheet.Get(mission).numberOfBells;
    }

    public static string GetIAPProductID(XmasIAPKind kind)
    {
        return ShopXmasEventSheet.Get(kind.ToString()).productID;
    }

    public static int GetNumberOfBellToBuy(XmasIAPKind kind)
    {
        return ShopXmasEventSheet.Get(kind.ToString()).number;
    }
}


/// <summary>
/// Plain holder; kindOfEnum tells which enum kindOfReward is a value of.
/// </summary>
public class XmasReward
{
    public string kindOfEnum;
    public int kindOfReward;
    public int number;
    public int numberOfKind; //ex. Number of wingman you want to buy

    public XmasReward(string kindOfEnum, int rewardKind, int number, int numberOfKind = 1)
    {
        this.kindOfEnum = kindOfEnum;
        kindOfReward = rewardKind;
        this.number = number;
        this.numberOfKind = numberOfKind;
    }
}
