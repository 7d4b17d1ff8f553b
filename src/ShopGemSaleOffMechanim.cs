/*
 * Picks each day's shop gem sale tier, kept under one save key. It starts at tier 3. On the first
 * call of any other date, the tier moves one step: up if that offer was bought and a roll passes,
 * otherwise down, kept within 1 to 5.
 */
using MoreMountains.Tools;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using System;

public class ShopGemSaleOffMechanim
{
    public static ShopGemSaleOffImp GetCurrentGemSaleOff()
    {
        ShopGemSaleOffImp result = null;

        if (!SaveLoadHandler.Exist("CurrentGemSaleOff"))
        {
            result = new ShopGemSaleOffImp(DateTime1945.Now, 3);
            SaveLoadHandler.Save("CurrentGemSaleOff", result);
        }
        else
        {
            result = SaveLoadHandler.Load<ShopGemSaleOffImp>("CurrentGemSaleOff");

            if (result.currentDate.Date != DateTime1945.Now.Date)
            {
                // Integer Range(1, 101) yields 1 to 100, so rand > 20 holds 80 times in 100. Tier
                // 5, bought, roll 50 gives 6, which is pulled back to 5; tier 1, not bought, gives
                // 0, which is pushed back to 1.
                var rand = UnityEngine.Random.Range(1, 101);

                bool isHigherThan20 = rand > 20;
                
                var index = result.boughtOnCurrentDate && isHigherThan20 ? result.currentIndexOfGem + 1 : result.currentIndexOfGem - 1;

                if (index < 1)
                {
                    index++;
                }

                if (index > 5)
                {
                    index--;
                }
                
                result = new ShopGemSaleOffImp(DateTime1945.Now, index);
                SaveLoadHandler.Save("CurrentGemSaleOff", result);
            }
        }
        
        return result;
    }

    public static void BoughtGemSaleOff()
    {
        // The record is loaded without an existence check, so GetCurrentGemSaleOff must have
        // created it first.
        var gemsaleoff = SaveLoadHandler.Load<ShopGemSaleOffImp>("CurrentGemSaleOff");

        if (gemsaleoff.boughtOnCurrentDate == false)
        {
            gemsaleoff.boughtOnCurrentDate = true;
            
            SaveLoadHandler.Save("CurrentGemSaleOff", gemsaleoff);
        }
    }
}

public class ShopGemSaleOffImp
{
    public DateTime currentDate;

    public bool boughtOnCurrentDate;

    public int currentIndexOfGem;

    public ShopGemSaleOffImp(DateTime date, int index, bool bought = false)
    {
        currentDate = date;
        currentIndexOfGem = index;
        boughtOnCurrentDate = bought;
    }
}
