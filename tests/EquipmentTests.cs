/*
 * Checks the equipment handlers for aircraft, wingmen and devices without any screen: buying,
 * upgrading, saving and reading back, rank unlocks, sort order and slots. Each test calls Launch
 * to start from the launch state. Where saved data must be read back, a test calls Launch again,
 * which reloads the handlers from the save files under dataPath. Costs are paid from Units
 * balances added just before each step, so the exact balances afterwards pin down each price or
 * shortfall. Failed upgrades are observed through the handlers' static fail events.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class EquipmentTests : Game
{
    [Fact]
    public void BoughtAndUpgradedItemsAreReadBackAndAKindWithoutSaveGetsAFreshOne()
    {
        // The first launch lands on the Introduce scene and a later one on Menu.
        Assert.Equal("Introduce", Launch());
        // The three purchases and two upgrades together cost 900 of the 1000 gold added, leaving
        // the 100 checked after the relaunch.
        Units.AddMoney(1000);
        AircraftHandler.Instance.Buy(AircraftKind.GrummanF3F);
        WingmanHandler.Instance.Buy(WingmanKind.RyanST);
        DeviceHandler.Instance.Buy(DeviceKind.Laser);
        Assert.True(AircraftHandler.Instance.Upgrade(AircraftKind.GrummanF3F));
        Assert.True(WingmanHandler.Instance.Upgrade(WingmanKind.RyanST));
        Assert.Equal(100, Units.Money);
        // Deleting one kind's save file makes the reload build that kind afresh: its state is
        // None, and its save exists again afterwards.
        File.Delete(Path.Combine(dataPath, "KF88WhiteTiger.json"));

        Assert.Equal("Menu", Launch());
        AircraftInfo f3f = AircraftHandler.Instance.GetAircraftInfo(AircraftKind.GrummanF3F);
        Assert.Equal(EquipmentState.Bought, f3f.state);
        Assert.Equal(1, f3f.GetLevel());
        // The loaded level also restores that level's stats, here the hp from the upgrade table's
        // level 1 entry.
        Assert.Equal(AircraftUpgradeInfoWrapper.GetAircraftUpgradeInfo(AircraftKind.GrummanF3F, 1).hp, f3f.stats.hp);
        Assert.Equal(1, WingmanHandler.Instance.GetWingmanInfo(WingmanKind.RyanST).GetLevel());
        Assert.Equal(EquipmentState.Bought, DeviceHandler.Instance.GetDeviceInfo(DeviceKind.Laser).state);
        Assert.Equal(100, Units.Money);
        Assert.True(SaveLoadHandler.Exist("KF88WhiteTiger"));
        Assert.Equal(EquipmentState.None, AircraftHandler.Instance.GetAircraftInfo(AircraftKind.KF88WhiteTiger).state);
    }

    /// <summary>Device levels 1-3 cost money, level 4 costs 15 modules, level 5 is the last.</summary>
    static void UpgradeDeviceToLevel3(DeviceKind kind)
    {
        // 600 + 1200 + 1800 = 3600 gold, exactly the three gold-paid levels, so the amount added
        // is spent in full.
        Units.AddMoney(600 + 1200 + 1800);
        for (int i = 0; i < 3; i++) Assert.True(DeviceHandler.Instance.Upgrade(kind));
    }

    [Fact]
    public void ModuleUpgradeSpendsOwnModulesFirstThenGoldenOnesAndMaxLevelCannotUpgrade()
    {
        Launch();
        UpgradeDeviceToLevel3(DeviceKind.Laser);
        // Level 4 costs 15 modules. The Laser's own 6 go first, then 9 of the 12 golden device
        // modules, leaving 0 own and 3 golden.
        DeviceHandler.Instance.PlusModule(DeviceKind.Laser, 6);
        Units.AddModuleGoldenDevice(12);

        Assert.True(DeviceHandler.Instance.Upgrade(DeviceKind.Laser));
        Assert.Equal(0, DeviceHandler.Instance.GetDeviceInfo(DeviceKind.Laser).moduleNumber);
        Assert.Equal(3, Units.ModuleGoldenDevice);

        // Level 5 is paid in gold. After it the device reports max level, CheckCanUpgrade is
        // false, and the cost table returns null for level 6.
        Units.AddMoney(10000);
        Assert.True(DeviceHandler.Instance.Upgrade(DeviceKind.Laser));
        Assert.True(DeviceHandler.Instance.GetDeviceInfo(DeviceKind.Laser).isMaxLevel());
        Assert.False(DeviceHandler.Instance.CheckCanUpgrade(DeviceKind.Laser));
        Assert.Null(DeviceUpgradeInfoWrapper.GetGameUnitToUpgrade(6));
    }

    [Fact]
    public void ShortfallRaisesOnUpgradedFailWithTheMissingAmountAndSpendsNothing()
    {
        Launch();
        // Each failure is recorded as its unit and missing amount whatever the item kind, so the
        // events of all three handlers can be compared in one list.
        var fails = new System.Collections.Generic.List<Tuple<GameUnit, int>>();
        Action<AircraftKind, GameUnit, int> onAircraft = (k, u, v) => fails.Add(Tuple.Create(u, v));
        Action<WingmanKind, GameUnit, int> onWingman = (k, u, v) => fails.Add(Tuple.Create(u, v));
        Action<DeviceKind, GameUnit, int> onDevice = (k, u, v) => fails.Add(Tuple.Create(u, v));
        // The events are static, so the handlers are removed in finally; otherwise they would stay
        // attached for later tests when an assertion throws.
        AircraftHandler.OnUpgradedFail += onAircraft;
        WingmanHandler.OnUpgradeFail += onWingman;
        DeviceHandler.OnUpgradedFail += onDevice;
        try
        {
            // With 320 gold the Peashooter's 500 cost leaves 180 missing, and the wingman's 80
            // shortfall means it costs 400. Neither failed upgrade spends anything.
            Units.AddMoney(320);
            Assert.False(AircraftHandler.Instance.Upgrade(AircraftKind.BoeingP26Peashooter));
            Assert.False(WingmanHandler.Instance.Upgrade(WingmanKind.P47Thunderbolt));
            Assert.Equal(320, Units.Money);
            Assert.Equal(0, AircraftHandler.Instance.GetAircraftInfo(AircraftKind.BoeingP26Peashooter).GetLevel());

            UpgradeDeviceToLevel3(DeviceKind.Missile);
            // 4 own plus 8 golden modules make 12 of the 15 needed for level 4, so 3 are missing.
            // CheckCanUpgrade already reports false, and no modules are taken.
            DeviceHandler.Instance.PlusModule(DeviceKind.Missile, 4);
            Units.AddModuleGoldenDevice(8);
            Assert.False(DeviceHandler.Instance.CheckCanUpgrade(DeviceKind.Missile));
            Assert.False(DeviceHandler.Instance.Upgrade(DeviceKind.Missile));
            Assert.Equal(4, DeviceHandler.Instance.GetDeviceInfo(DeviceKind.Missile).moduleNumber);
            Assert.Equal(8, Units.ModuleGoldenDevice);
            Assert.Equal(3, DeviceHandler.Instance.GetDeviceInfo(DeviceKind.Missile).GetLevel());
        }
        finally
        {
            AircraftHandler.OnUpgradedFail -= onAircraft;
            WingmanHandler.OnUpgradeFail -= onWingman;
            DeviceHandler.OnUpgradedFail -= onDevice;
        }

        // The failures are recorded in the order of the calls. The three gold-paid device upgrades
        // succeed and add no entries.
        Assert.Equal(new[] { Tuple.Create(GameUnit.Money, 180), Tuple.Create(GameUnit.Money, 80), Tuple.Create(GameUnit.ModuleDevice, 3) }, fails);
    }

    [Fact]
    public void ItemsAndSlotsUnlockByRankOnPromotionAndAtLoad()
    {
        Launch();
        // At launch some aircraft are already Unlocked, the F3F is not, and only one slot is open.
        Assert.Equal(EquipmentState.Unlocked, AircraftHandler.Instance.GetAircraftInfo(AircraftKind.GrummanF4FWildcat).state);
        Assert.Equal(EquipmentState.None, AircraftHandler.Instance.GetAircraftInfo(AircraftKind.GrummanF3F).state);
        Assert.Equal(1, SlotHandler.Instance.GetNumberOfUnlockedSlot());

        // 100 honor reaches rank 1, which unlocks an aircraft, a wingman and a device together,
        // while the F9F Cougar stays locked.
        UserInfoHandler.Instance.AddHonorPoint(100);
        Assert.Equal(1, UserInfoHandler.Instance.UserInfo.pilotRank);
        Assert.Equal(EquipmentState.Unlocked, AircraftHandler.Instance.GetAircraftInfo(AircraftKind.GrummanF3F).state);
        Assert.Equal(EquipmentState.Unlocked, WingmanHandler.Instance.GetWingmanInfo(WingmanKind.FokkerDrI).state);
        Assert.Equal(EquipmentState.Unlocked, DeviceHandler.Instance.GetDeviceInfo(DeviceKind.Laser).state);
        Assert.Equal(EquipmentState.None, AircraftHandler.Instance.GetAircraftInfo(AircraftKind.GrummanF9FCougar).state);

        // A rank reached while the handlers were not listening: the saved profile says rank 3.
        UserInfo user = SaveLoadHandler.Load<UserInfo>("UserInfo");
        // Writing rank 3 into the saved profile and relaunching makes the handlers apply the
        // unlocks up to rank 3 while loading, which includes slot 1 but not slot 2.
        user.pilotRank = 3;
        user.Save();
        Launch();
        Assert.Equal(EquipmentState.Unlocked, AircraftHandler.Instance.GetAircraftInfo(AircraftKind.GrummanF9FCougar).state);
        Assert.Equal(EquipmentState.Unlocked, DeviceHandler.Instance.GetDeviceInfo(DeviceKind.B52).state);
        Assert.True(SlotHandler.Instance.GetSlot(1).isUnlocked);
        Assert.False(SlotHandler.Instance.GetSlot(2).isUnlocked);
    }

    [Fact]
    public void SortedListShowsSlotThenBoughtByLevelThenUnlockedThenLocked()
    {
        Launch();
        // 300 honor, two purchases and one upgrade give each group of the expected order (slot,
        // bought by level, unlocked, locked) at least one member.
        UserInfoHandler.Instance.AddHonorPoint(300);
        AircraftHandler.Instance.Buy(AircraftKind.MartinB10);
        AircraftHandler.Instance.Buy(AircraftKind.GrummanF3F);
        Units.AddMoney(500);
        AircraftHandler.Instance.Upgrade(AircraftKind.MartinB10);

        var ids = AircraftHandler.Instance.GetListAfterSort().Select(a => (int)a.id).ToArray();
        // The ids are the enum values in display order. GetIndexOfAircraftOnListAfterSort takes
        // the kind as an int and returns its position in that same order.
        Assert.Equal(new[] { 0, 2, 10, 4, 5, 12, 21, 22, 24 }, ids);
        Assert.Equal(2, AircraftHandler.Instance.GetIndexOfAircraftOnListAfterSort((int)AircraftKind.MartinB10));

        SlotHandler.Instance.EquipWingman(0, WingmanKind.BellP39Airacobra);
        Assert.Equal(new[] { 12, 0, 16, 1, 4, 8 }, WingmanHandler.Instance.GetListAfterSort().Select(w => (int)w.id).ToArray());
        Assert.Equal(new[] { 0, 2, 5, 7, 8 }, DeviceHandler.Instance.GetListAfterSort().Select(d => (int)d.id).ToArray());
    }

    [Fact]
    public void SlotIsBoughtWithGemsAndEquippingMovesTheItemBetweenSlots()
    {
        Launch();
        // There are no gems at launch, so buying slot 1 fails. 150 gems then pay its 100 cost and
        // leave 50.
        Assert.False(SlotHandler.Instance.BuySlot(1));
        Units.AddGem(150);
        Assert.True(SlotHandler.Instance.BuySlot(1));
        Assert.Equal(50, Units.Gem);
        AircraftHandler.Instance.Buy(AircraftKind.GrummanF3F);
        // Each slot ends up holding a different aircraft, which the relaunch below must read back.
        SlotHandler.Instance.EquipAircraft(1, AircraftKind.BoeingP26Peashooter);
        SlotHandler.Instance.EquipAircraft(0, AircraftKind.GrummanF3F);

        Launch();
        Assert.True(SlotHandler.Instance.GetSlot(1).isUnlocked);
        Assert.Equal(AircraftKind.GrummanF3F, SlotHandler.Instance.GetSlot(0).aircraftHolding);
        Assert.Equal(AircraftKind.BoeingP26Peashooter, SlotHandler.Instance.GetSlot(1).aircraftHolding);
        // Equipping an aircraft that another slot holds swaps them: the F3F moves from slot 0 to
        // slot 1.
        SlotHandler.Instance.EquipAircraft(0, AircraftKind.BoeingP26Peashooter);
        Assert.Equal(AircraftKind.GrummanF3F, SlotHandler.Instance.GetSlot(1).aircraftHolding);
    }
}
