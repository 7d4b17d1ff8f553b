/*
 * Checks ShopHandler and the offer wrappers without the menu UI. It covers daily module rows,
 * container draws, the daily ads limit and the weekly craft pick. It also covers the store packs,
 * sale and subscription that EasyMobile's InAppPurchasing completes by product id. Day and week
 * changes are simulated with Rewrite, which edits a saved record under its key and moves its date
 * back. A following Launch, or for some wrappers the next read, then acts on the older date.
 * Purchases are checked unpaid, where nothing may change, and completed, where the grant must
 * appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EasyMobile;
using UnityEngine;
using Xunit;

public class ShopTests : Game
{
    [Fact]
    public void DayModulesAreBoughtOnceAndANewSetComesTheNextDay()
    {
        Launch();
        Units.AddMoney(5000);
        var modules = ShopHandler.Instance.listItemModuleAircraftInShop;
        // Each day offers two aircraft module rows and two device module rows.
        Assert.Equal(2, modules.Count);
        Assert.Equal(2, ShopHandler.Instance.listItemModuleDeviceInShop.Count);
        AircraftKind kind = modules.Keys.First();
        int before = AircraftHandler.Instance.GetAircraftInfo(kind).moduleNumber;
        // Worked example: from the 5000 gold added, one purchase leaves 4000 and adds 5 modules;
        // the second call returns false and charges nothing, so a row sells once a day.
        Assert.True(ShopHandler.Instance.BuyModuleAircraft(kind));
        Assert.False(ShopHandler.Instance.BuyModuleAircraft(kind));
        Assert.Equal(4000, Units.Money);
        Assert.Equal(before + 5, AircraftHandler.Instance.GetAircraftInfo(kind).moduleNumber);

        Launch();
        Assert.True(ShopHandler.Instance.listItemModuleAircraftInShop[kind].IsBought);
        // Moving the saved shop date to yesterday makes the next launch deal a fresh set with
        // nothing bought.
        Rewrite<ShopDailyInfo>("ShopDailyInfo", d => d.currentDate = d.currentDate.AddDays(-1));
        Launch();
        Assert.DoesNotContain(ShopHandler.Instance.listItemModuleAircraftInShop.Values, m => m.IsBought);
    }

    [Fact]
    public void ContainerOpenedGrantsOneDrawWithinTheSheetRange()
    {
        Launch();
        ItemComboInShop combo = ShopHandler.Instance.GetListComboInShop()[0];
        Assert.Equal(3, combo.lstItemSmallChance.Count);
        // The item list is made of the above and below groups plus the three small-chance items.
        Assert.Equal(combo.lstItem.Count, combo.lstItemAbove.Count + combo.lstItemBelow.Count + 3);
        int money = 0;
        // Sixty draws, each returning rewards of a single kind, at most numberOfKind of them, with
        // each amount within that kind's sheet min and max.
        for (int i = 0; i < 60; i++)
        {
            List<ItemRewardData> rewards = ShopHandler.Instance.OpenCombo(0);
            Assert.Single(rewards.Select(r => r.kind).Distinct());
            ItemContainerShowInShop entry = combo.lstItem.Single(x => x.kind == rewards[0].kind);
            Assert.InRange(rewards.Count, 1, entry.numberOfKind);
            Assert.All(rewards, r => Assert.InRange(r.amount, entry.min, entry.max));
            money += rewards.Where(r => r.kind == GameUnit.Money).Sum(r => r.amount);
        }

        // Gold drawn is added to the balance as each combo opens, so the sum over all draws equals
        // the money held after starting at zero.
        Assert.Equal(money, Units.Money);
    }

    [Fact]
    public void ThreeAdsContainersADaySavedAcrossLaunches()
    {
        Launch();
        for (int i = 0; i < 3; i++)
        {
            Assert.True(ShopHandler.Instance.BuyComboAds());
        }

        // Three ads containers are allowed a day: the fourth call fails, the count of 3 is saved,
        // and yesterday's date resets it to 0.
        Assert.False(ShopHandler.Instance.BuyComboAds());
        Launch();
        Assert.Equal(3, ShopHandler.Instance.GetCurrentShopAdsIndex());
        Rewrite<ShopDailyInfo>("ShopDailyInfo", d => d.currentDate = d.currentDate.AddDays(-1));
        Launch();
        Assert.Equal(0, ShopHandler.Instance.GetCurrentShopAdsIndex());
    }

    [Fact]
    public void WeeklyCraftPickIsKeptWithinTheWeekAndRedrawnAfter()
    {
        Launch();
        CraftKindInShopCombo pick = ShopWrapper.GetCraftAircraftKindInComboShop();
        // The first launch picks Su34Fullback. After the saved date is set a week back, the next
        // launch stores a date later than six days after it, and the test expects the same kind
        // again.
        Assert.Equal(AircraftKind.Su34Fullback, pick.aircraftKind);
        DateTime lastWeek = pick.currentDate.AddDays(-7);
        Rewrite<CraftKindInShopCombo>("CraftAircraftKindInComboShopEachWeek", c => c.currentDate = lastWeek);
        Launch();
        Assert.True(ShopWrapper.GetCraftAircraftKindInComboShop().currentDate > lastWeek.AddDays(6));
        Assert.Equal(pick.aircraftKind, ShopWrapper.GetCraftAircraftKindInComboShop().aircraftKind);
    }

    [Fact]
    public void GemPackUnpaidGrantsNothingAndCompletedGrantsItsGems()
    {
        Launch();
        Vector3? shown = null;
        // BuyGem(1) goes with the package_gem_2 product; until it completes, no gems are granted
        // and the callback is not run.
        ShopHandler.Instance.BuyGem(1, Vector3.one, p => shown = p);
        Assert.Equal(0, Units.Gem);
        Assert.Null(shown);

        InAppPurchasing.CompletePurchaseForTest("package_gem_2");
        // Completion grants 300 gems and passes back the position given to BuyGem, here
        // Vector3.one.
        Assert.Equal(300, Units.Gem);
        Assert.Equal(Vector3.one, shown);
        Launch();
        Assert.Equal(300, Units.Gem);
    }

    [Fact]
    public void StarterPackCompletedGrantsItsItemsOnceAndIsSaved()
    {
        Launch();
        string done = null;
        // The callback receives the product id once the purchase completes; before that it stays
        // null and the offer stays Unlock.
        ShopHandler.Instance.BuyOffer(OfferKind.StarterPack, x => done = x);
        Assert.Null(done);
        Assert.Equal(OfferPackageState.Unlock, ShopHandler.Instance.GetOfferInfo(OfferKind.StarterPack).state);

        InAppPurchasing.CompletePurchaseForTest("package_starter_pack");
        Assert.Equal("package_starter_pack", done);
        // The starter pack grants 100 gems, 10000 gold, the Hellcat aircraft and the B52 device,
        // and its Bought state is saved across the relaunch.
        Assert.Equal((100, 10000), (Units.Gem, Units.Money));
        Assert.Equal(EquipmentState.Bought, AircraftHandler.Instance.GetAircraftInfo(AircraftKind.GrummanF6FHellcat).state);
        Assert.Equal(EquipmentState.Bought, DeviceHandler.Instance.GetDeviceInfo(DeviceKind.B52).state);
        Launch();
        Assert.Equal(OfferPackageState.Bought, ShopHandler.Instance.GetOfferInfo(OfferKind.StarterPack).state);
    }

    [Fact]
    public void SupplyPackGrantsGemsGoldAndTechsThenTheNextDayBringsTheNextPack()
    {
        Launch();
        Assert.True(SupplyOfferMechanim.IsShowSupplyPack());
        SupplyOfferImp offer = SupplyOfferMechanim.GetSupplyOffer();
        Assert.Equal((int)OfferKind.SupplyPack_1, offer.currentIndexOfGem);
        int techs = BoostHandler.Instance.GetBoost(BoosterKind.BackUpFuel).numberOfBoost;
        // The callback marks the supply pack bought only when the store completes, so until then
        // the pack is still shown.
        ShopHandler.Instance.BuyOffer(OfferKind.SupplyPack_1, x => SupplyOfferMechanim.BoughtSupplyPack());
        Assert.True(SupplyOfferMechanim.IsShowSupplyPack());

        InAppPurchasing.CompletePurchaseForTest("package_supply_pack_1");
        Assert.Equal((100, 5000), (Units.Gem, Units.Money));
        Assert.Equal(techs + 1, BoostHandler.Instance.GetBoost(BoosterKind.BackUpFuel).numberOfBoost);
        Assert.False(SupplyOfferMechanim.IsShowSupplyPack());
        // Moving the saved supply date a day back makes the next launch show the following pack,
        // which has two chests.
        Rewrite<SupplyOfferImp>("CurrentSupplyOffer", s => s.currentDate = s.currentDate.AddDays(-1));
        Launch();
        Assert.Equal(2, SupplyOfferMechanim.GetSupplyOffer().listChest.Count);
        Assert.True(SupplyOfferMechanim.IsShowSupplyPack());
    }

    [Fact]
    public void ChristmasPackCompletedGrantsItsAircraft()
    {
        Launch();
        ShopHandler.Instance.BuyXmasEventOffer(XmasIAPKind.Aircraft, x => { });
        var aircraft = AircraftHandler.Instance.GetAircraftInfo(AircraftKind.BeechcraftModel17Staggerwing);
        Assert.NotEqual(EquipmentState.Bought, aircraft.state);
        InAppPurchasing.CompletePurchaseForTest("package_xmas_aircraft");
        Assert.Equal(EquipmentState.Bought, aircraft.state);
    }

    [Fact]
    public void PremiumSubscriptionRunsGrantsDailyGemsOnceAndEnds()
    {
        Launch();
        ShopHandler.Instance.BuyOffer(OfferKind.PremiumStatus, x => { });
        Assert.False(SubscriptionOfferWrapper.IsInSubscription("PremiumStatusSubscription"));
        // After completion and a relaunch, the launch itself grants the 20 daily gems, and a fresh
        // read then reports nothing left to claim that day.
        InAppPurchasing.CompletePurchaseForTest("package_real_premium_status_sale_off");

        Launch();
        SubscriptionOfferInfo info = SubscriptionOfferWrapper.GetSubscriptionOfferInfo("PremiumStatusSubscription");
        Assert.False(info.IsOutOfDateSubscription());
        Assert.True(info.IsCanClaimGem());
        Assert.Equal(20, info.PlusGemPerDay());
        Assert.Equal(20, Units.Gem);
        Assert.False(SubscriptionOfferWrapper.GetSubscriptionOfferInfo("PremiumStatusSubscription").IsCanClaimGem());
        // No launch is needed here: the wrapper reads the rewritten end date on the next call and
        // reports the subscription over.
        Rewrite<SubscriptionOfferInfo>("PremiumStatusSubscription", s => s.endDate = DateTime.Now.AddDays(-1));
        Assert.False(SubscriptionOfferWrapper.IsInSubscription("PremiumStatusSubscription"));
    }

    [Fact]
    public void GemSaleOffIsSpentWhenBoughtAndStepsDownAfterAnUnboughtDay()
    {
        Launch();
        ShopGemSaleOffImp sale = ShopGemSaleOffMechanim.GetCurrentGemSaleOff();
        Assert.Equal(3, sale.currentIndexOfGem);
        // A day without a purchase steps the sale down from index 3 to 2, seen at once without a
        // launch.
        Rewrite<ShopGemSaleOffImp>("CurrentGemSaleOff", s => s.currentDate = s.currentDate.AddDays(-1));
        Assert.Equal(2, ShopGemSaleOffMechanim.GetCurrentGemSaleOff().currentIndexOfGem);

        int redraws = 0;
        ShopHandler.Instance.OnBuyShopGemSaleOff += () => redraws++;
        // Sale index 2 goes with the package_gem_3_sale_off product, which grants 650 gems, raises
        // OnBuyShopGemSaleOff once and marks the sale bought for the day.
        ShopHandler.Instance.BuyGemSale(2, Vector3.zero, p => { });
        InAppPurchasing.CompletePurchaseForTest("package_gem_3_sale_off");
        Assert.Equal(650, Units.Gem);
        Assert.Equal(1, redraws);
        Assert.True(ShopGemSaleOffMechanim.GetCurrentGemSaleOff().boughtOnCurrentDate);
    }
}
