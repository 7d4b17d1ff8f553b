/*
 * Runs a daily login reward calendar. DailyGiftHandler loads or creates a saved DailyRewardDate
 * and decides whether a reward can be claimed by comparing the current date with the last claim.
 * On claiming, it grants the item, advances the calendar and saves it. DailyRewardDate walks
 * through each month's item list from DailyRewardSheet, one claim at a time, then moves to the
 * next month.
 */
using System.Collections.Generic;
using System.Linq;
using MoreMountains.Tools;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using System;

public class DailyGiftHandler : MonoBehaviour
{
    private DailyRewardDate dailyRewardDate;

    public void InitData()
    {
        if (!SaveLoadHandler.Exist("DailyRewardDate"))
        {
            dailyRewardDate = new DailyRewardDate();
            
            SaveLoadHandler.Save("DailyRewardDate", dailyRewardDate);
        }
        else
        {
            dailyRewardDate = SaveLoadHandler.Load<DailyRewardDate>("DailyRewardDate");
        }
    }

    public bool IsCanClaim()
    {
        if (dailyRewardDate == null)
        {
            InitData();
        }
        
        //trường hợp tồn tại nhiều hơn 1 năm
        if (DateTime1945.Now.Year > dailyRewardDate.lastDateTime.Year)
        {
            return true;
        }
        
        //trường hợp tồn tại nhiều hơn 1 tháng
        if (DateTime1945.Now.Month > dailyRewardDate.lastDateTime.Month)
        {
            return true;
        }

        //kiểm tra có cùng 1 tháng không
        if (DateTime1945.Now.Day > dailyRewardDate.lastDateTime.Day)
        {
            if (DateTime1945.Now.Month == dailyRewardDate.lastDateTime.Month)
            {
                if (DateTime1945.Now.Year == dailyRewardDate.lastDateTime.Year)
                {
                    return true;
                }
            }
        }
        
        return false;
    }

    private int GetCurrentMonth()
    {
        if (dailyRewardDate == null)
        {
            InitData();
        }
        return dailyRewardDate.month;
    }

    public int GetCurrentDate()
    {
        if (dailyRewardDate == null)
        {
            InitData();
        }
        return dailyRewardDate.currentDate;
    }

    /// <summary>
    /// dailyRewardDate is used here without the null check the getters make, so one of them or
    /// InitData must run first.
    /// </summary>
    public void ClaimReward(ItemRewardData item)
    {
        RewardConverter.ClaimReward(item.kind, item.kindOfModule, item.amount);
        
        dailyRewardDate.Claim();
        SaveLoadHandler.Save("DailyRewardDate", dailyRewardDate);
    }

    public List<ItemRewardData> GetListDailyReward()
    {
        if (dailyRewardDate == null)
        {
            InitData();
        }
        return DailyRewardWrapper.GetListDailyReward(dailyRewardDate.month);
    }
}

public class DailyRewardDate
{
    public int month;

    public int currentDate;

    public DateTime lastDateTime;

    public DailyRewardDate()
    {
        month = 0;

        currentDate = 0;
        
        // Set to yesterday, so a brand-new calendar can be claimed on its first day.
        lastDateTime = DateTime1945.Now.AddDays(-1);
    }

    public void Claim()
    {
        var listData = DailyRewardSheet.Get(month).items;

        var maxNumber = listData.Length;
        
        // At the last item the day wraps to 0 and the month advances: with 7 items, day 6 goes to
        // day 0 of the next month. The month stops at the sheet's count minus one, so the final
        // month's list repeats.
        if (currentDate >= maxNumber - 1)
        {
            currentDate = 0;
            
            month++;

            if (month >= DailyRewardSheet.GetDictionary().Count)
            {
                month = DailyRewardSheet.GetDictionary().Count - 1;
            }
        }
        else
        {
            currentDate++;
        }

        // Stored at midnight of today; IsCanClaim only compares its date fields.
        lastDateTime = DateTime1945.Now.Date;
    }
}
