using System;
using MoreMountains.Tools;
using UnityEngine;

/// <summary>
/// The supply drop offered on the menu: the current chapter's gold and gems for watching an ad.
/// It is offered while a video is available and hoursBetweenSupply have passed since it was last
/// watched or turned down.
/// </summary>
public class SupplyAdsController : Singleton<SupplyAdsController>
{
    const string KEY_NEXT_SUPPLY_TIME = "NextSupplyAdsTime";

    public int hoursBetweenSupply = 4;

    private SupplyAdsMechanimSheet Sheet
    {
        get { return SupplyAdsMechanimSheet.Get(Singleton<CampainLevelManager>.Instance.CurrentChapter); }
    }

    public bool IsShowSupplyAds()
    {
        if (!Singleton<IronSourceManager>.Instance.IsRewardedVideoAvailable())
        {
            return false;
        }

        return !SaveLoadHandler.Exist(KEY_NEXT_SUPPLY_TIME) || DateTime1945.Now >= SaveLoadHandler.Load<DateTime>(KEY_NEXT_SUPPLY_TIME);
    }

    public int GetMoneyReward()
    {
        return Sheet.gold;
    }

    public int GetGemReward()
    {
        return Sheet.gem;
    }

    /// <summary>
    /// The ad was watched: the supply is granted and the next one waits.
    /// </summary>
    public void WatchedAds()
    {
        Singleton<GameUnitWrapper>.Instance.AddMoney(GetMoneyReward());
        Singleton<GameUnitWrapper>.Instance.AddGem(GetGemReward());
        SaveNextSupplyTime();
    }

    /// <summary>
    /// The offer was turned down or timed out: nothing is granted and the next one waits.
    /// </summary>
    public void ClosePopup()
    {
        SaveNextSupplyTime();
    }

    private void SaveNextSupplyTime()
    {
        SaveLoadHandler.Save(KEY_NEXT_SUPPLY_TIME, DateTime1945.Now.AddHours(hoursBetweenSupply));
    }
}
