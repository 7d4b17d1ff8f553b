using System;
using System.Collections.Generic;
using MoreMountains.Tools;

/// <summary>
/// The subscriptions, each saved under its name once bought. A purchase runs SUBSCRIPTION_DAYS
/// days from now, or from the end of one still running.
/// </summary>
public class SubscriptionOfferWrapper
{
    const int SUBSCRIPTION_DAYS = 30;

    public static void BuySubscriptionOffer(string name)
    {
        SubscriptionOfferInfo info = GetSubscriptionOfferInfo(name);
        DateTime start = DateTime1945.Now;
        DateTime lastClaimDate = DateTime.MinValue;
        if (info != null)
        {
            lastClaimDate = info.lastClaimDate;
            if (!info.IsOutOfDateSubscription())
            {
                start = info.endDate;
            }
        }

        new SubscriptionOfferInfo(name, start.AddDays(SUBSCRIPTION_DAYS), lastClaimDate).Save();
    }

    /// <summary>
    /// Null when the subscription was never bought.
    /// </summary>
    public static SubscriptionOfferInfo GetSubscriptionOfferInfo(string name)
    {
        if (!SaveLoadHandler.Exist(name))
        {
            return null;
        }

        return SaveLoadHandler.Load<SubscriptionOfferInfo>(name);
    }

    public static bool IsInSubscription(string name)
    {
        SubscriptionOfferInfo info = GetSubscriptionOfferInfo(name);
        return info != null && !info.IsOutOfDateSubscription();
    }

    public static string GetPrice(OfferKind kind)
    {
        return Singleton<IAPController>.Instance.GetLocalizePrice(ShopOfferInitInfoSheet.Get(kind.ToString()).productID);
    }

    public static string GetSalePrice(OfferKind kind)
    {
        return Singleton<IAPController>.Instance.GetLocalizePrice(ShopOfferInitInfoSheet.Get(kind.ToString()).productIDSale);
    }
}

/// <summary>
/// A bought subscription: it ends at endDate. While it runs, its daily gems and advanced techs
/// can be claimed once a day.
/// </summary>
public class SubscriptionOfferInfo
{
    const int GEM_PER_DAY = 20;
    const int NUMBER_OF_ADVANCED_TECH_KIND = 2;

    public string name;
    public DateTime endDate;
    public DateTime lastClaimDate;

    public SubscriptionOfferInfo(string name, DateTime endDate, DateTime lastClaimDate)
    {
        this.name = name;
        this.endDate = endDate;
        this.lastClaimDate = lastClaimDate;
    }

    public bool IsOutOfDateSubscription()
    {
        return DateTime1945.Now > endDate;
    }

    public bool IsCanClaimGem()
    {
        return !IsOutOfDateSubscription() && lastClaimDate.Date != DateTime1945.Now.Date;
    }

    /// <summary>
    /// Grants the day's gems and marks the day claimed; returns the gems granted.
    /// </summary>
    public int PlusGemPerDay()
    {
        Singleton<GameUnitWrapper>.Instance.AddGem(GEM_PER_DAY);
        lastClaimDate = DateTime1945.Now;
        Save();
        return GEM_PER_DAY;
    }

    /// <summary>
    /// Grants one of each of NUMBER_OF_ADVANCED_TECH_KIND different boost kinds drawn at random,
    /// and returns them.
    /// </summary>
    public BoosterKind[] PlusAdvancedTechPerDay()
    {
        List<BoosterKind> pool = new List<BoosterKind>((BoosterKind[])Enum.GetValues(typeof(BoosterKind)));
        BoosterKind[] result = new BoosterKind[NUMBER_OF_ADVANCED_TECH_KIND];
        for (int i = 0; i < NUMBER_OF_ADVANCED_TECH_KIND; i++)
        {
            int index = UnityEngine.Random.Range(0, pool.Count);
            result[i] = pool[index];
            pool.RemoveAt(index);
            Singleton<BoostHandler>.Instance.GetBoost(result[i]).AddBoostNumber(1);
        }

        return result;
    }

    public void Save()
    {
        SaveLoadHandler.Save(name, this);
    }
}
