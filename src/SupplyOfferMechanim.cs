using System;
using System.Collections.Generic;
using MoreMountains.Tools;

/// <summary>
/// The supply pack on offer: one a day, from SupplyPack_1 to SupplyPack_3. It is shown until it is
/// bought that day.
/// </summary>
public class SupplyOfferMechanim
{
    /// <summary>
    /// The first ever is pack 1. On a new day the pack goes one up if the last one was bought, else
    /// one down, within 1..3.
    /// </summary>
    public static SupplyOfferImp GetSupplyOffer()
    {
        SupplyOfferImp result = null;

        if (!SaveLoadHandler.Exist("CurrentSupplyOffer"))
        {
            result = new SupplyOfferImp(DateTime1945.Now, (int)OfferKind.SupplyPack_1);
            SaveLoadHandler.Save("CurrentSupplyOffer", result);
        }
        else
        {
            result = SaveLoadHandler.Load<SupplyOfferImp>("CurrentSupplyOffer");

            if (result.currentDate.Date != DateTime1945.Now.Date)
            {
                int index = result.boughtOnCurrentDate ? result.currentIndexOfGem + 1 : result.currentIndexOfGem - 1;
                index = Math.Max((int)OfferKind.SupplyPack_1, Math.Min((int)OfferKind.SupplyPack_3, index));
                result = new SupplyOfferImp(DateTime1945.Now, index);
                SaveLoadHandler.Save("CurrentSupplyOffer", result);
            }
        }

        return result;
    }

    public static bool IsShowSupplyPack()
    {
        return !GetSupplyOffer().boughtOnCurrentDate;
    }

    /// <summary>
    /// Called once the pack's purchase completed: the store grants its gems and gold, the chests
    /// are opened by the container popup, and its advanced techs are granted here, once a day.
    /// </summary>
    public static void BoughtSupplyPack()
    {
        SupplyOfferImp supplyOffer = GetSupplyOffer();

        if (supplyOffer.boughtOnCurrentDate == false)
        {
            supplyOffer.boughtOnCurrentDate = true;
            SaveLoadHandler.Save("CurrentSupplyOffer", supplyOffer);

            foreach (KeyValuePair<BoosterKind, int> item in supplyOffer.listAdvanceTech)
            {
                Singleton<BoostHandler>.Instance.GetBoost(item.Key).AddBoostNumber(item.Value);
            }
        }
    }
}

/// <summary>
/// The day's supply pack; currentIndexOfGem is its OfferKind value and picks its sheet row.
/// </summary>
public class SupplyOfferImp
{
    public DateTime currentDate;

    public bool boughtOnCurrentDate;

    public int currentIndexOfGem;

    public SupplyOfferImp(DateTime currentDate, int currentIndexOfGem)
    {
        this.currentDate = currentDate;
        this.currentIndexOfGem = currentIndexOfGem;
    }

    private ShopSupplyOfferInitInfoSheet Sheet
    {
        get { return ShopSupplyOfferInitInfoSheet.Get(((OfferKind)currentIndexOfGem).ToString()); }
    }

    public int gems
    {
        get { return Sheet.gem; }
    }

    public int gold
    {
        get { return Sheet.gold; }
    }

    /// <summary>
    /// The chests by ChestKind, from the sheet's chests array in ChestKind order.
    /// </summary>
    public Dictionary<ChestKind, int> listChest
    {
        get
        {
            Dictionary<ChestKind, int> result = new Dictionary<ChestKind, int>();
            for (int i = 0; i < Sheet.chests.Length; i++)
            {
                result.Add((ChestKind)i, Sheet.chests[i]);
            }

            return result;
        }
    }

    /// <summary>
    /// The advanced techs by BoosterKind, from the sheet's advanceTechs array in BoosterKind order.
    /// </summary>
    public Dictionary<BoosterKind, int> listAdvanceTech
    {
        get
        {
            Dictionary<BoosterKind, int> result = new Dictionary<BoosterKind, int>();
            for (int i = 0; i < Sheet.advanceTechs.Length; i++)
            {
                result.Add((BoosterKind)i, Sheet.advanceTechs[i]);
            }

            return result;
        }
    }
}
