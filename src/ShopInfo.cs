/*
 * Data classes for the shop that ShopWrapper fills from sheets: gem packs, gem-to-gold exchanges,
 * module offers per rank, daily module slots, combo packs and reward entries. ItemComboInShop
 * carries the logic. From a ShopContainerSheet row it makes a container for each GameUnit kind
 * whose maximum is positive. It sets the craft kinds apart as small-chance items and splits the
 * rest into an upper and a lower half. CraftKindInShopCombo records which craft kinds were picked
 * and when, so ShopWrapper can keep them for a week.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemGemInShop
{
    public string Name { get; private set; }
    public int Gem { get; private set; }
    /// <summary>
    /// The price is kept as text, exactly as the sheet gives it.
    /// </summary>
    public string MoneyToBuy { get; private set; }
    public string PackageName { get; private set; }
    public ItemGemInShop(string name, int gem, string moneyToBuy, string packageName)
    {
        this.Name = name;
        this.Gem = gem;
        this.MoneyToBuy = moneyToBuy;
        this.PackageName = packageName;
    }
}

public class ItemExchangeGemToGold
{
    public string Name { get; private set; }
    public int Gem { get; private set; }
    public int Gold { get; private set; }
    public ItemExchangeGemToGold(string name, int gem, int gold)
    {
        this.Name = name;
        this.Gem = gem;
        this.Gold = gold;
    }
}


/// <summary>
/// One module row at a given rank: how many distinct kinds to offer each day, how many modules each
/// slot holds, and the gold price of a slot.
/// </summary>
public class ItemModuleInShop
{
    public GameUnit KindModule { get; private set; }
    public int NumberOfModuleKindEachDay { get; private set; }
    public int NumberItemOfEachModule { get; private set; }
    public int GoldToBuy { get; private set; }

    public ItemModuleInShop(GameUnit kind, int numberOfModuleKind, int numberOfItem, int goldToBuy)
    {
        this.KindModule = kind;
        this.NumberOfModuleKindEachDay = numberOfModuleKind;
        this.NumberItemOfEachModule = numberOfItem;
        this.GoldToBuy = goldToBuy;
    }
}

/// <summary>
/// One offered module slot. IsBought starts false, and BoughtThisItem is the only method here that
/// changes it, setting it to true with no way to reset it.
/// </summary>
public class ItemModule
{
    public int NumberOfModule { get; protected set; }
    public int GoldToBuy { get; protected set; }
    public bool IsBought { get; protected set; }

    public ItemModule(int numberOfModule, int goldToBuy)
    {
        this.NumberOfModule = numberOfModule;
        this.GoldToBuy = goldToBuy;
        this.IsBought = false;
    }

    public void BoughtThisItem()
    {
        IsBought = true;
    }

}



public class ItemComboInShop
{
    public string Name { get; protected set; }
    public int GemToBuy { get; private set; }
    /// <summary>
    /// lstItem holds every created container in GameUnit order. The craft containers are also
    /// copied into lstItemSmallChance while staying in lstItem. The above and below lists split
    /// only the non-craft containers.
    /// </summary>
    public List<ItemContainerShowInShop> lstItem;
    public List<ItemContainerShowInShop> lstItemAbove;
    public List<ItemContainerShowInShop> lstItemBelow;
    public List<ItemContainerShowInShop> lstItemSmallChance;
    public ItemComboInShop(ShopContainerSheet shop)
    {
        lstItem = new List<ItemContainerShowInShop>();
        lstItemAbove = new List<ItemContainerShowInShop>();
        lstItemBelow = new List<ItemContainerShowInShop>();
        lstItemSmallChance = new List<ItemContainerShowInShop>();
        Name = shop.name;
        GemToBuy = shop.gemsToBuy;
        // Casting each index from 0 to the member count covers every GameUnit value only if the
        // enum runs from zero without gaps.
        var length = System.Enum.GetNames(typeof(GameUnit)).Length;
        for (int i = 0; i < length; i++)
        {
            ItemContainerShowInShop item = CreateItemContainer((GameUnit)i, shop);
            if (item != null)
            {
                if (item.kind == GameUnit.CraftAircraft||
                    item.kind == GameUnit.CraftWingman||
                    item.kind == GameUnit.CraftDevice)
                {
                    lstItemSmallChance.Add(item);
                }
                lstItem.Add(item);
            }
        }

        // This call must come after the loop, because the split reads both filled lists.
        SplitListItemToAboveAndBelow();

    }

    /// <summary>
    /// Drops as many entries from the end of a copy as there are craft containers. This removes
    /// exactly the craft items only while CraftAircraft, CraftWingman and CraftDevice are the last
    /// values the constructor's loop walks.
    /// </summary>
    private void SplitListItemToAboveAndBelow()
    {
        var tempLst = new List<ItemContainerShowInShop>(lstItem);
        tempLst.RemoveRange(lstItem.Count - lstItemSmallChance.Count, lstItemSmallChance.Count);
        
        var length = tempLst.Count;
        // With an odd count the upper half gets the extra item. For example, 6 items split 3 and
        // 3, while 5 items put indices 0 to 2 above and 3 to 4 below; an empty list leaves both
        // halves empty.
        if (length % 2 == 0)
        {
            for (int i = 0; i < length / 2; i++)
            {
                lstItemAbove.Add(tempLst[i]);
            }

            for (int i = length / 2; i < length; i++)
            {
                lstItemBelow.Add(tempLst[i]);
            }
        }
        else
        {
            for (int i = 0; i < (length / 2) + 1; i++)
            {
                lstItemAbove.Add(tempLst[i]);
            }

            for (int i = (length / 2)+1; i < length; i++)
            {
                lstItemBelow.Add(tempLst[i]);
            }
        }

    }

    /// <summary>
    /// Energy, Gem and HonorPoint never produce a container. Every other listed kind produces one
    /// only when its sheet maximum is positive, and otherwise returns null, which the constructor
    /// skips. Money and the golden module kinds always use a kind count of 1, while the others read
    /// it from the sheet.
    /// </summary>
    public ItemContainerShowInShop CreateItemContainer(GameUnit kind, ShopContainerSheet shop)
    {
        ItemContainerShowInShop item = null;
        switch (kind)
        {
            case GameUnit.Energy:
                break;
            case GameUnit.Money:
                if (shop.Money_Max > 0)
                    item = new ItemContainerShowInShop(kind, shop.Money_Min, shop.Money_Max, shop.ratioMoney, 1);
                break;
            case GameUnit.Gem:
                break;
            case GameUnit.ModuleAircraft:
                if (shop.ModuleAircraft_Max > 0)
                    item = new ItemContainerShowInShop(kind, shop.ModuleAircraft_Min, shop.ModuleAircraft_Max, shop.ratioModuleAircraft, shop.numberOfModuleAircraftKind);
                break;
            case GameUnit.ModuleWingman:
                if (shop.ModuleWingman_Max > 0)
                    item = new ItemContainerShowInShop(kind, shop.ModuleWingman_Min, shop.ModuleWingman_Max, shop.ratioModuleWingman, shop.numberOfModuleWingmanKind);
                break;
            case GameUnit.ModuleDevice:
                if (shop.ModuleDevice_max > 0)
                    item = new ItemContainerShowInShop(kind, shop.ModuleDevice_Min, shop.ModuleDevice_max, shop.ratioModuleDevice, shop.numberOfModuleDeviceKind);
                break;
            case GameUnit.HonorPoint:
                break;
            case GameUnit.Boost:
                if (shop.Boost_Max > 0)
                    item = new ItemContainerShowInShop(kind, shop.Boost_Min, shop.Boost_Max, shop.ratioBoost, shop.numberOfBoostKind);
                break;
            case GameUnit.ModuleGoldenAircraft:
                if (shop.GoldenAircraftModule_Max > 0)
                    item = new ItemContainerShowInShop(kind, shop.GoldenAircraftModule_Min, shop.GoldenAircraftModule_Max, shop.ratioGoldenAircraftModule, 1);
                break;
            case GameUnit.ModuleGoldenWingman:
                if (shop.GoldenWingmanModule_Max > 0)
                    item = new ItemContainerShowInShop(kind, shop.GoldenWingmanModule_Min, shop.GoldenWingmanModule_Max, shop.ratioGoldenWingmanModule, 1);
                break;
            case GameUnit.ModuleGoldenDevice:
                if (shop.GoldenDeviceModule_Max > 0)
                    item = new ItemContainerShowInShop(kind, shop.GoldenDeviceModule_Min, shop.GoldenDeviceModule_Max, shop.ratioGoldenDeviceModule, 1);
                break;
            case GameUnit.CraftAircraft:
                if (shop.CraftAircraft_Max > 0)
                    item = new ItemContainerShowInShop(kind,shop.CraftAircraft_Min, shop.CraftAircraft_Max, shop.ratioCraftAircraft, shop.numberOfCraftAircraftKind);
                break;
            case GameUnit.CraftWingman:
                if (shop.CraftWingman_Max > 0)
                    item = new ItemContainerShowInShop(kind, shop.CraftWingman_Min, shop.CraftWingman_Max, shop.ratioCraftWingman, shop.numberOfCraftWingmanKind);
                break;
            case GameUnit.CraftDevice:
                if (shop.CraftDevice_Max > 0)
                    item = new ItemContainerShowInShop(kind, shop.CraftDevice_Min, shop.CraftDevice_Max, shop.ratioCraftDevice, shop.numberOfCraftDeviceKind);
                break;
            default:
                break;
        }

        return item;        
    }


}

public class ItemContainerShowInShop
{

    public GameUnit kind { get; private set; }
    public int min { get; private set; }
    public int max { get; private set; }
    public float ratio { get; private set; }
    public int numberOfKind { get; private set; }

    /// <summary>
    /// Unless given, the ratio defaults to 1 and the kind count to one.
    /// </summary>
    public ItemContainerShowInShop(GameUnit kind, int min, int max, float ratio = 1f, int numberOfKind = 1)
    {
        this.kind = kind;
        this.min = min;
        this.max = max;
        this.ratio = ratio;
        this.numberOfKind = numberOfKind;

    }
}


public class ItemRewardData
{
    public GameUnit kind { get; private set; }
    public int amount;
    /// <summary>
    /// Defaults to -1 when no module kind is passed.
    /// </summary>
    public int kindOfModule;
    public ItemRewardData(GameUnit kind, int amount, int kindOfModule = -1)
    {
        this.kind = kind;
        this.amount = amount;
        this.kindOfModule = kindOfModule;
    }

}

public class ItemComboInShopAfterRandom
{

}

/// <summary>
/// ShopWrapper saves this object under a fixed key, and currentDate decides whether the week's
/// picks still apply.
/// </summary>
public class CraftKindInShopCombo
{
    public DateTime currentDate;
    public AircraftKind aircraftKind;
    public WingmanKind wingmanKind;
    public DeviceKind deviceKind;
    public CraftKindInShopCombo(DateTime currentDate, AircraftKind aircraft, WingmanKind wingman, DeviceKind device)
    {
        this.currentDate = currentDate;
        this.aircraftKind = aircraft;
        this.wingmanKind = wingman;
        this.deviceKind = device;
    }
}
