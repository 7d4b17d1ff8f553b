/*
 * Drives the menu's upgrade screen and squad field the way a player would: it invokes button
 * onClick handlers, then reads the widgets, handler state and Units balances those taps should
 * have changed. Each test starts with Launch and LaunchMenu and reaches the screen through
 * OpenUpgradeScreen, which opens the menu by name and returns the UISlotUpgrade held by the menu
 * manager. The expected numbers assume the state a launch leaves: zero gold and a level 0
 * Peashooter in slot 0. Delayed work such as scene loads, particles and menu switches is advanced
 * with PlayerLoop.Run or Frame. Most tests end by asserting that PlayerLoop.Exceptions is empty,
 * so errors raised during the loop fail them too.
 */
using System;
using System.Linq;
using SuperScrollView;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The upgrade screen (aircraft, wingman and device tabs) and the menu's squad field, built as the
/// menu scene holds them.
/// </summary>
public class EquipmentScreenTests : Game
{
    /// <summary>The menu's upgrade screen, opened on the current slot.</summary>
    static UISlotUpgrade OpenUpgradeScreen()
    {
        // The component is read through UIMenuManager.uiUpgrade after opening. The promotion test
        // reopens the screen and keeps reading through its earlier reference.
        ZUIManager.Instance.OpenMenu("UISlotUpgrade");
        return UIMenuManager.Instance.uiUpgrade.GetComponent<UISlotUpgrade>();
    }

    /// <summary>
    /// Reads the row's icon by reflection from a field named imgIconSlot. Type.GetField(string)
    /// only finds public fields, so if the row's runtime type has no public field of that name,
    /// GetValue is called on null and throws NullReferenceException.
    /// </summary>
    static Sprite RowIcon(ScrollLoopSubItem row) => ((Image)row.GetType().GetField("imgIconSlot").GetValue(row)).sprite;

    [Fact]
    public void SelectAircraftScreenListsTheSortedAircraftWithTheSlotsOwnFirst()
    {
        Launch();
        LaunchMenu();
        UISelectAircraftManager tab = OpenUpgradeScreen().uiSelectAircraftManager;

        // GetListAfterSort gives the order the tab must show. The expected icons come from
        // ResourceChapter.iconAircraftKinds indexed by each kind's enum value, so any difference
        // in order or count fails the sequence comparison.
        var sorted = AircraftHandler.Instance.GetListAfterSort().Select(a => a.id).ToArray();
        Assert.Equal(AircraftKind.BoeingP26Peashooter, sorted[0]);
        // A fresh launch gives nine rows. The first is the slot's own aircraft, so only it carries
        // the selection cursor and the slot badge reading 1.
        Assert.Equal(9, tab.lstItemSlotAircraft.Count);
        Assert.Equal(sorted.Select(k => ResourceChapter.Instance.iconAircraftKinds[(int)k]), tab.lstItemSlotAircraft.Select(RowIcon));
        Assert.True(tab.lstItemSlotAircraft[0].cursorSelect.gameObject.activeSelf);
        Assert.False(tab.lstItemSlotAircraft[1].cursorSelect.gameObject.activeSelf);
        Assert.Equal("1", tab.lstItemSlotAircraft[0].txtNumberSlot.text);
        Assert.False(tab.lstItemSlotAircraft[1].objNumberSlot.activeSelf);
        Assert.Equal("Boeing P-26 Peashooter", tab.txtNameAircraft.text);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void TappingUpgradeSpendsMoneyAndShowsTheNextLevel()
    {
        Launch();
        LaunchMenu();
        UISelectAircraftManager tab = OpenUpgradeScreen().uiSelectAircraftManager;
        // At level 0 the Peashooter's upgrade costs 500 gold, and its first stat reads 220 with a
        // +22 gain per level in the green tag.
        Assert.Equal("upgrade <sprite=2> 500", tab.txtValueUpgrade.text);
        Assert.Equal("220<color=#C9F47C>+22</color>", tab.txtValueInfo1.text);

        // 700 gold minus the 500 cost leaves 200. The stat then reads 242 (220 + 22), and the next
        // level costs 1000.
        Units.AddMoney(700);
        tab.btnUpgrade.onClick.Invoke();
        Assert.Equal(200, Units.Money);
        Assert.Equal(1, AircraftHandler.Instance.GetAircraftInfo(AircraftKind.BoeingP26Peashooter).GetLevel());
        Assert.Equal("242<color=#C9F47C>+22</color>", tab.txtValueInfo1.text);
        Assert.Equal("upgrade <sprite=2> 1000", tab.txtValueUpgrade.text);
        // Running the loop for half a second after the tap means any error from the upgrade's
        // delayed work ends up in PlayerLoop.Exceptions.
        PlayerLoop.Run(0.5f);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void UpgradeWithoutEnoughGoldSpendsNothingAndOffersTheGemShop()
    {
        Launch();
        LaunchMenu();
        UISlotUpgrade screen = OpenUpgradeScreen();
        // 300 gold is 200 short of the 500 cost, so the tap must leave gold, level and stat text
        // unchanged and show the not-enough-gold popup instead.
        Units.AddMoney(300);
        Assert.False(screen.popNotEnoughMoney.gameObject.activeSelf);
        screen.uiSelectAircraftManager.btnUpgrade.onClick.Invoke();
        Assert.Equal(300, Units.Money);
        Assert.Equal(0, AircraftHandler.Instance.GetAircraftInfo(AircraftKind.BoeingP26Peashooter).GetLevel());
        Assert.True(screen.popNotEnoughMoney.gameObject.activeSelf);
        Assert.Equal("Not enough gold", screen.txtTitlePopupMoney.text);
        Assert.Equal("220<color=#C9F47C>+22</color>", screen.uiSelectAircraftManager.txtValueInfo1.text);

        // The popup's shop button closes it and opens the shop as a popup, while the upgrade menu
        // stays the active menu.
        screen.btnOpenShopMoney.onClick.Invoke();
        Assert.False(screen.popNotEnoughMoney.gameObject.activeSelf);
        Assert.Equal("UI-PanelShop", ZUIManager.Instance.CurActivePopup.name);
        Assert.Equal("UISlotUpgrade", ZUIManager.Instance.CurActiveMenu.name);
    }

    [Fact]
    public void ChoosingAnUnlockedAircraftBuyingItWithGoldAndUsingItEquipsTheSlot()
    {
        Launch();
        // 100 honor raises the pilot to rank 1, which unlocks aircraft such as the F3F, so the
        // list has a row in the Unlocked state to pick.
        UserInfoHandler.Instance.AddHonorPoint(100);
        LaunchMenu();
        UISelectAircraftManager tab = OpenUpgradeScreen().uiSelectAircraftManager;
        // The same index addresses both the cached info list and the drawn rows, because the rows
        // are drawn in the cache's order, as the name check below confirms.
        int row = tab.listAircraftInfoCache.FindIndex(a => a.state == EquipmentState.Unlocked);
        AircraftInfo aircraft = tab.listAircraftInfoCache[row];
        tab.lstItemSlotAircraft[row].btnOpenDetailAircraft.onClick.Invoke();
        Assert.Equal(aircraft.name, tab.txtNameAircraft.text);
        Assert.True(tab.groupBuyAircraft.gameObject.activeSelf);

        // Exactly the purchase price is added, so the balance must land on 0 after buying.
        Units.AddMoney(aircraft.GetMoneyToBuy());
        tab.btnBuyPlaneByGold.onClick.Invoke();
        Assert.Equal(0, Units.Money);
        Assert.Equal(EquipmentState.Bought, aircraft.state);
        Assert.False(tab.groupBuyAircraft.gameObject.activeSelf);
        Assert.True(tab.btnUseAircraft.gameObject.activeSelf);

        // Using the aircraft puts it in slot 0. Badge 1 moves to its row, the Peashooter's row 0
        // loses its badge, and the use button hides.
        tab.btnUseAircraft.onClick.Invoke();
        Assert.Equal(aircraft.id, SlotHandler.Instance.GetSlot(0).aircraftHolding);
        Assert.Equal("1", tab.lstItemSlotAircraft[row].txtNumberSlot.text);
        Assert.False(tab.lstItemSlotAircraft[0].objNumberSlot.activeSelf);
        Assert.False(tab.btnUseAircraft.gameObject.activeSelf);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void TappingASkillIconShowsItsInfoAndTheOtherIconsSwitchTheInfo()
    {
        Launch();
        LaunchMenu();
        UISelectAircraftManager tab = OpenUpgradeScreen().uiSelectAircraftManager;

        // The second new-skill icon opens the mini info popup on its eighth page. The popup's own
        // skill buttons then switch the displayed skill without closing it.
        tab.imgNewUpgradeSkills[1].onClick.Invoke();
        var popup = ZUIManager.Instance.CurActivePopup.GetComponent<UIPopupInfoMini>();
        Assert.Equal("UI-PopupInfoMini", popup.name);
        Assert.True(popup.popupMinis[7].activeSelf);
        Assert.Equal("Missile Weapon", popup.txtNameNewSkill.text);
        popup.btnOpenNewSkills[3].onClick.Invoke();
        Assert.Equal("Composite Armor", popup.txtNameNewSkill.text);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void ALockedAircraftShowsItsRankLockWithNoBuyUseOrTryButtonAndUnlocksOnPromotion()
    {
        Launch();
        LaunchMenu();
        UISelectAircraftManager tab = OpenUpgradeScreen().uiSelectAircraftManager;
        // A fresh pilot is below the rank the F3F needs, so its row is drawn with toneLevel 1 and
        // its detail shows only the rank lock.
        int row = tab.listAircraftInfoCache.FindIndex(a => a.id == AircraftKind.GrummanF3F);
        Assert.Equal(1f, tab.lstItemSlotAircraft[row].imgEffectIconSlot.toneLevel);
        tab.lstItemSlotAircraft[row].btnOpenDetailAircraft.onClick.Invoke();
        Assert.True(tab.btnRankUnlockAircaft.gameObject.activeSelf);
        Assert.False(tab.groupBuyAircraft.gameObject.activeSelf);
        Assert.False(tab.btnUseAircraft.gameObject.activeSelf);
        Assert.False(tab.btnTryItNow.gameObject.activeSelf);

        // Rank 1, the F3F's, reached while the screen is closed.
        ZUIManager.Instance.OpenMenu("UIMainMenu");
        // Honor is added while the main menu is showing, so the reopened screen must pick up the
        // unlock when it rebuilds. The row index is looked up again because an unlocked aircraft
        // sorts ahead of locked ones.
        UserInfoHandler.Instance.AddHonorPoint(100);
        tab = OpenUpgradeScreen().uiSelectAircraftManager;
        row = tab.listAircraftInfoCache.FindIndex(a => a.id == AircraftKind.GrummanF3F);
        tab.lstItemSlotAircraft[row].btnOpenDetailAircraft.onClick.Invoke();
        Assert.False(tab.btnRankUnlockAircaft.gameObject.activeSelf);
        Assert.True(tab.groupBuyAircraft.gameObject.activeSelf);
        Assert.True(tab.btnTryItNow.gameObject.activeSelf);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void PromotingWithModulesTakesAnAircraftPastLevel10AndAWingmanPastLevel5()
    {
        Launch();
        LaunchMenu();
        UISlotUpgrade screen = OpenUpgradeScreen();
        UISelectAircraftManager tab = screen.uiSelectAircraftManager;
        // 27500 pays ten upgrades if each level costs 500 more than the last, as the 500 then 1000
        // costs do: 500 × (1 + … + 10) = 27500. At level 10 the button switches to a promotion for
        // 30 golden aircraft modules.
        Units.AddMoney(27500);
        for (int i = 0; i < 10; i++) tab.btnUpgrade.onClick.Invoke();
        Assert.Equal("promote <sprite=8> 30", tab.txtValueUpgrade.text);
        Assert.Equal(10f, tab.sliderBarLevel.value);

        // Tapping at level 10 opens the promote popup and hides the tab. With 0 of the 30 modules,
        // promoting does nothing and the popup stays open.
        tab.btnUpgrade.onClick.Invoke();
        UIPromote promote = ZUIManager.Instance.CurActivePopup.GetComponent<UIPromote>();
        Assert.False(tab.gameObject.activeSelf);
        Assert.Equal("0/30", promote.txtValueModule.text);
        promote.btnPromote.onClick.Invoke();
        Assert.True(promote.gameObject.activeSelf);
        // With the 30 modules the promotion reaches level 11, closes the popup, shows the tab
        // again and fills the star bar to 2.
        Units.AddModuleGoldenAircraft(30);
        promote.btnPromote.onClick.Invoke();
        Assert.Equal(11, AircraftHandler.Instance.GetAircraftInfo(AircraftKind.BoeingP26Peashooter).GetLevel());
        Assert.False(promote.gameObject.activeSelf);
        Assert.True(tab.gameObject.activeSelf);
        Assert.Equal(2f, tab.sliderBarStar.value);
        // The list shown again draws the promoted aircraft's row with its second star, beside a rank 1 row.
        screen.Back();
        // tab is not fetched again: reopening returns the same component, so the old reference
        // sees the rebuilt rows.
        OpenUpgradeScreen();
        Assert.Equal(new[] { 2f, 1f }, tab.lstItemSlotAircraft.Take(2).Select(row => row.sliderStar.value));

        // The wingman tab repeats the flow at level 5. 6000 gold covers the gold-paid taps, the
        // sixth tap brings up the same UIPromote instance as before, and the 20 golden wingman
        // modules pay the promotion to level 6.
        WingmanHandler.Instance.Buy(WingmanKind.P47Thunderbolt);
        Units.AddMoney(6000);
        Units.AddModuleGoldenWingman(20);
        screen.btnOpenTabUpgrades[1].onClick.Invoke();
        UISelectWingmanManager wingmen = screen.uiSelectWingmanManager;
        for (int i = 0; i < 6; i++) wingmen.btnUpgrade.onClick.Invoke();
        Assert.Same(promote, ZUIManager.Instance.CurActivePopup.GetComponent<UIPromote>());
        promote.btnPromote.onClick.Invoke();
        Assert.Equal(6, WingmanHandler.Instance.GetWingmanInfo(WingmanKind.P47Thunderbolt).GetLevel());
        Assert.True(wingmen.gameObject.activeSelf);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void TheAttackPreviewLoadsItsSceneWithTheAircraftAndClosesBackToTheScreen()
    {
        Launch();
        LaunchMenu();
        UISlotUpgrade screen = OpenUpgradeScreen();
        // The preview button loads a separate preview scene. Half a second of loop time lets it
        // finish before FindObjectOfType looks for its component.
        screen.uiSelectAircraftManager.btnPreviewAttack.onClick.Invoke();
        PlayerLoop.Run(0.5f);
        var preview = UnityEngine.Object.FindObjectOfType<PreivewSpreadAttack>();
        // The first child is the Peashooter's instantiated preview, named with Unity's (Clone)
        // suffix.
        Assert.Equal("PreviewBoeingP26Peashooter(Clone)", preview.transform.GetChild(0).name);
        Assert.Equal("Spread Attack", screen.txtTitlePreview.text);

        // The popup's first Button child closes it and removes the preview. preview == null goes
        // through Unity's overloaded equality, which is true for a destroyed object where
        // Assert.Null would still see a live reference.
        screen.popupPreviewSpreadAttack.GetComponentInChildren<Button>().onClick.Invoke();
        Assert.True(preview == null);
        Assert.False(screen.popupPreviewSpreadAttack.gameObject.activeSelf);
        Assert.Equal("UISlotUpgrade", ZUIManager.Instance.CurActiveMenu.name);
        screen.Back();
        Assert.Equal("UIMainMenu", ZUIManager.Instance.CurActiveMenu.name);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void TheTabRowsShowTheOpenTabAndASlotTabOpensItsSlot()
    {
        Launch();
        LaunchMenu();
        UISlotUpgrade screen = OpenUpgradeScreen();
        PlayerLoop.Frame();
        GroupNavTabSelect tabs = screen.groupNavTabSelect;
        Assert.True(tabs.imgTabActive[0].activeSelf);
        // Tab buttons, highlight images and tab pages share indices. Opening tab 2 lights
        // imgTabActive[2], clears [0] and shows upgradeTabs[2].
        screen.btnOpenTabUpgrades[2].onClick.Invoke();
        Assert.True(tabs.imgTabActive[2].activeSelf);
        Assert.False(tabs.imgTabActive[0].activeSelf);
        Assert.True(screen.upgradeTabs[2].activeSelf);

        // The slot tab group is found by its position among the screen's children, so reordering
        // those children breaks this lookup and the one for child 13 below.
        GroupNavTabSelect slots = screen.transform.GetChild(9).GetComponent<GroupNavTabSelect>();
        Assert.True(slots.imgTabActive[0].activeSelf);
        // Choosing slot tab 1 makes it SlotHandler's current slot and swaps its deactive image for
        // the active one.
        slots.btnOpenNavTab[1].onClick.Invoke();
        Assert.Equal(1, SlotHandler.Instance.CurrentSlot);
        Assert.True(slots.imgTabActive[1].activeSelf);
        Assert.False(slots.imgTabDeactive[1].activeSelf);
        Assert.False(slots.imgTabActive[0].activeSelf);
        Assert.True(screen.transform.GetChild(13).gameObject.activeSelf);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void WingmanAndDeviceTabsOpenOnTheirListsAndATriedDeviceIsShownFirst()
    {
        Launch();
        LaunchMenu();
        // A pending try request for the B52 makes the screen open on the device tab with that
        // device shown. Opening consumes the request, so equipmentKind is back to None.
        GameStatistic.Instance.TryEquipment(TryEquipment.TryDevice, (int)DeviceKind.B52);
        UISlotUpgrade screen = OpenUpgradeScreen();
        Assert.True(screen.upgradeTabs[2].activeSelf);
        Assert.False(screen.upgradeTabs[0].activeSelf);
        Assert.Equal(DeviceHandler.Instance.GetDeviceInfo(DeviceKind.B52).name, screen.uiSelectDeviceManager.txtNameDevice.text);
        Assert.Equal(TryEquipment.None, GameStatistic.Instance.equipmentKind);

        screen.btnOpenTabUpgrades[1].onClick.Invoke();
        Assert.True(screen.upgradeTabs[1].activeSelf);
        // The wingman tab draws one row per entry of the sorted list and shows the first entry's
        // name.
        var wingmen = WingmanHandler.Instance.GetListAfterSort();
        Assert.Equal(wingmen.Count, screen.uiSelectWingmanManager.lstItemSlotWingman.Count);
        Assert.Equal(wingmen[0].name, screen.uiSelectWingmanManager.txtNameWingman.text);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    /// <summary>
    /// Fetched again on each use from the menu manager's field object.
    /// </summary>
    static AircraftField SquadField => UIMenuManager.Instance.uiAircraftField.GetComponent<AircraftField>();

    [Fact]
    public void SquadFieldShowsTheSlotsAircraftAndSellsTheNextSlotForGems()
    {
        Launch();
        LaunchMenu();
        ZUIManager.Instance.OpenMenu("UIMainMenu");
        AircraftField field = SquadField;
        // slotAircrafts is indexed by aircraft kind. The Peashooter's plane sits under slot field
        // 0 and carries the AutoNextStatePlaneAircraftField component.
        RectTransform p26 = field.slotAircrafts[(int)AircraftKind.BoeingP26Peashooter];
        Assert.Same(field.slotFields[0].transform, p26.parent);
        Assert.True(p26.gameObject.activeSelf);
        Assert.NotNull(p26.GetComponent<AutoNextStatePlaneAircraftField>());

        // Slot 2 cannot be bought before slot 1, so tapping it only sets the explanatory text.
        field.slotFields[2].btnSelectSlot.onClick.Invoke();
        Assert.Equal("You need to Unlock slot 2 first !", field.txtDescriptionNextSlot.text);

        // Tapping slot 1 opens the buy popup at 100 gems. Buying with 150 leaves 50, unlocks the
        // slot and closes the popup.
        field.slotFields[1].btnSelectSlot.onClick.Invoke();
        Assert.Equal("100 <sprite=3>", field.txtValuePriceSlot.text);
        Assert.Same(field.popupBuySlotAircraft, ZUIManager.Instance.CurActivePopup);
        Units.AddGem(150);
        field.btnBuySlot.onClick.Invoke();
        Assert.True(SlotHandler.Instance.GetSlot(1).isUnlocked);
        Assert.Equal(50, Units.Gem);
        Assert.False(field.popupBuySlotAircraft.gameObject.activeSelf);
        // The unlocked sprite and the hidden lock icon are only in place after a frame has run.
        PlayerLoop.Frame();
        Assert.Same(field.sprSlotUnlock, field.slotFields[1].btnSelectSlot.image.sprite);
        Assert.False(field.slotFields[1].iconLockSlot.activeSelf);
        // After 2.5 seconds of loop time the unlock particle has been switched off.
        PlayerLoop.Run(2.5f);
        Assert.Empty(PlayerLoop.Exceptions);
        Assert.False(field.particleUnlockSlotField.gameObject.activeSelf);
    }

    [Fact]
    public void TappingAnOpenSlotOpensTheUpgradeScreenOnThatSlot()
    {
        Launch();
        LaunchMenu();
        ZUIManager.Instance.OpenMenu("UIMainMenu");
        AircraftField field = SquadField;
        Units.AddGem(100);
        // The slot is bought directly through SlotHandler for its 100 gem cost, so tapping it
        // opens the upgrade screen instead of the buy popup.
        Assert.True(SlotHandler.Instance.BuySlot(1));
        field.slotFields[1].btnSelectSlot.onClick.Invoke();
        // The menu switch is checked after a tenth of a second of loop time, not right after the
        // tap.
        PlayerLoop.Run(0.1f);
        Assert.Equal("UISlotUpgrade", ZUIManager.Instance.CurActiveMenu.name);
        Assert.Equal(1, SlotHandler.Instance.CurrentSlot);
        Assert.Empty(PlayerLoop.Exceptions);
    }
}
