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
    static GameUnitWrapper Units => GameUnitWrapper.Instance;

    static T[] Make<T>(int count, Transform parent = null) where T : Component
    {
        return Enumerable.Range(0, count).Select(i =>
        {
            var go = new GameObject(typeof(T).Name + i);
            go.transform.SetParent(parent, false);
            return typeof(T) == typeof(RectTransform) ? go.AddComponent<RectTransform>() as T : go.AddComponent<T>();
        }).ToArray();
    }

    static Sprite[] Sprites(int count) => Enumerable.Range(0, count).Select(i => new Sprite()).ToArray();

    static ResourceChapter Store()
    {
        var store = Placeholders.Create("ResourceChapter", null, typeof(ResourceChapter)).GetComponent<ResourceChapter>();
        store.iconAircraftKinds = Sprites(25);
        store.iconWingManKinds = Sprites(17);
        store.iconDeviceKinds = Sprites(9);
        store.spriteNewUpgradeSkills = Sprites(8);
        store.spriteNewUpgradeSkillLocks = Sprites(8);
        store.sprIconRankUnlockAircraft = Sprites(20);
        return store;
    }

    /// <summary>A tab: its manager, one detail wrap (Awake clones it three times) and the list's row prefab.</summary>
    static T Tab<T>(UISlotUpgrade screen, string wraps, Type wrapType, string managerField, Type cellType, int kinds) where T : ScrollLoopManager
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.transform.SetParent(screen.transform, false);
        T tab = go.AddComponent<T>();
        Placeholders.Set(tab, "uiSlotUpgrade", screen);

        var wrapObject = new GameObject("Item Wrap");
        wrapObject.SetActive(false);
        wrapObject.AddComponent<RectTransform>();
        Component wrap = wrapObject.AddComponent(wrapType);
        Placeholders.Set(wrap, managerField, tab);
        Placeholders.Set(wrap, "spinePlane", Make<RectTransform>(kinds, wrapObject.transform));
        Placeholders.Fill(wrap, 1);
        wrapObject.SetActive(true);
        Array wrapArray = Array.CreateInstance(wrapType, 1);
        wrapArray.SetValue(wrap, 0);
        Placeholders.Set(tab, wraps, wrapArray);

        var row = new GameObject("Item");
        row.SetActive(false);
        var cell = (ScrollLoopSubItem)row.AddComponent(cellType);
        Placeholders.Fill(cell, 1);
        row.AddComponent<ScrollLoopItem>().mItemList.Add(cell);

        Placeholders.Fill(tab, 1);
        Placeholders.Set(tab, "imgNewUpgradeSkills", Make<Button>(4, go.transform));
        Placeholders.Set(tab, "iconLockSkills", Make<RectTransform>(3, go.transform));
        tab.mLoopListView.mItemPrefabDataList.Add(new ItemPrefabConfData { mItemPrefab = row });
        ((ScrollSnapExtension.ScrollSnapWrap)tab.GetType().GetField("scrollSnap").GetValue(tab)).countElementChilds = 3;
        go.SetActive(true);
        return tab;
    }

    /// <summary>The "UISlotUpgrade" menu: 16 children first (9 the slot tabs, 13-15 the locks of slots 1-3), then the tabs.</summary>
    static UISlotUpgrade UpgradeScreen()
    {
        Store();
        Placeholders.Create("PopupBounce", null, typeof(PopupBounce));
        var menu = new GameObject("UISlotUpgrade").AddComponent<Menu>();
        var go = new GameObject("Upgrade");
        go.SetActive(false);
        go.transform.SetParent(menu.transform, false);
        for (int i = 0; i < 16; i++) new GameObject("Child" + i).transform.SetParent(go.transform, false);
        Placeholders.Fill(go.transform.GetChild(9).gameObject.AddComponent<GroupNavTabSelect>(), 1);
        UISlotUpgrade screen = go.AddComponent<UISlotUpgrade>();
        screen.uiSelectAircraftManager = Tab<UISelectAircraftManager>(screen, "uiListViewDetailAircrafts", typeof(ItemAircraftWrap), "uiSelectAircraftManager", typeof(ItemSlotAircraft), 25);
        screen.uiSelectWingmanManager = Tab<UISelectWingmanManager>(screen, "uiListViewDetailWingmans", typeof(ItemWingmanWrap), "uiSelectWingmanManager", typeof(ItemSlotWingman), 17);
        screen.uiSelectDeviceManager = Tab<UISelectDeviceManager>(screen, "uiListViewDetailDevices", typeof(ItemDeviceWrap), "uiSelectDeviceManager", typeof(ItemSlotDevice), 9);
        screen.uiSelectDeviceManager.txtValueInfos = Make<RectTransform>(4, go.transform).Select(r => r.gameObject.AddComponent<TextMeshProUGUI>()).ToArray();
        screen.particleUpgrade = Make<RectTransform>(1, go.transform)[0].gameObject.AddComponent<ParticleSystem>();
        screen.particleUsePlane = Make<RectTransform>(1, go.transform)[0].gameObject.AddComponent<ParticleSystem>();
        screen.upgradeTabs = new[] { screen.uiSelectAircraftManager.gameObject, screen.uiSelectWingmanManager.gameObject, screen.uiSelectDeviceManager.gameObject };
        screen.btnOpenTabUpgrades = Make<Button>(3, go.transform);
        screen.redDotNotify = Make<RectTransform>(3, go.transform).Select(r => r.gameObject).ToArray();
        Placeholders.Fill(screen, 0);
        go.SetActive(true);
        // The carousel's middle page (x 750) is the first of the three wraps.
        foreach (Component wrap in new Component[] { screen.uiSelectAircraftManager.uiListViewDetailAircrafts[0], screen.uiSelectWingmanManager.uiListViewDetailWingmans[0], screen.uiSelectDeviceManager.uiListViewDetailDevices[0] })
            wrap.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(750, 0, 0);
        PlayerLoop.Run(0.6f);
        ZUIManager.Instance.OpenMenu(menu);
        return screen;
    }

    static Sprite RowIcon(ScrollLoopSubItem row) => ((Image)row.GetType().GetField("imgIconSlot").GetValue(row)).sprite;

    [Fact]
    public void SelectAircraftScreenListsTheSortedAircraftWithTheSlotsOwnFirst()
    {
        Launch();
        UISelectAircraftManager tab = UpgradeScreen().uiSelectAircraftManager;

        var sorted = AircraftHandler.Instance.GetListAfterSort().Select(a => a.id).ToArray();
        Assert.Equal(AircraftKind.BoeingP26Peashooter, sorted[0]);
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
        UISelectAircraftManager tab = UpgradeScreen().uiSelectAircraftManager;
        Assert.Equal("upgrade <sprite=2> 500", tab.txtValueUpgrade.text);
        Assert.Equal("220<color=#C9F47C>+22</color>", tab.txtValueInfo1.text);

        Units.AddMoney(700);
        tab.btnUpgrade.onClick.Invoke();
        Assert.Equal(200, Units.Money);
        Assert.Equal(1, AircraftHandler.Instance.GetAircraftInfo(AircraftKind.BoeingP26Peashooter).GetLevel());
        Assert.Equal("242<color=#C9F47C>+22</color>", tab.txtValueInfo1.text);
        Assert.Equal("upgrade <sprite=2> 1000", tab.txtValueUpgrade.text);
        PlayerLoop.Run(0.5f);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void UpgradeWithoutEnoughGoldSpendsNothingAndOffersTheGemShop()
    {
        Launch();
        UISlotUpgrade screen = UpgradeScreen();
        Units.AddMoney(300);
        screen.uiSelectAircraftManager.btnUpgrade.onClick.Invoke();
        Assert.Equal(300, Units.Money);
        Assert.Equal(0, AircraftHandler.Instance.GetAircraftInfo(AircraftKind.BoeingP26Peashooter).GetLevel());
        Assert.True(screen.popNotEnoughMoney.gameObject.activeSelf);
        Assert.Equal("Not enough gold", screen.txtTitlePopupMoney.text);
        Assert.Equal("220<color=#C9F47C>+22</color>", screen.uiSelectAircraftManager.txtValueInfo1.text);
    }

    [Fact]
    public void ChoosingAnUnlockedAircraftBuyingItWithGoldAndUsingItEquipsTheSlot()
    {
        Launch();
        UserInfoHandler.Instance.AddHonorPoint(100);
        UISelectAircraftManager tab = UpgradeScreen().uiSelectAircraftManager;
        int row = tab.listAircraftInfoCache.FindIndex(a => a.state == EquipmentState.Unlocked);
        AircraftInfo aircraft = tab.listAircraftInfoCache[row];
        tab.lstItemSlotAircraft[row].btnOpenDetailAircraft.onClick.Invoke();
        Assert.Equal(aircraft.name, tab.txtNameAircraft.text);
        Assert.True(tab.groupBuyAircraft.gameObject.activeSelf);

        Units.AddMoney(aircraft.GetMoneyToBuy());
        tab.btnBuyPlaneByGold.onClick.Invoke();
        Assert.Equal(0, Units.Money);
        Assert.Equal(EquipmentState.Bought, aircraft.state);
        Assert.False(tab.groupBuyAircraft.gameObject.activeSelf);
        Assert.True(tab.btnUseAircraft.gameObject.activeSelf);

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
        var popup = Placeholders.Create("UI-PopupInfoMini", null, typeof(Popup), typeof(UIPopupInfoMini)).GetComponent<UIPopupInfoMini>();
        popup.popupMinis = Make<RectTransform>(8, popup.transform).Select(r => r.gameObject).ToArray();
        popup.btnOpenNewSkills = Make<Button>(4, popup.transform);
        popup.gameObject.SetActive(false);
        UISelectAircraftManager tab = UpgradeScreen().uiSelectAircraftManager;

        tab.imgNewUpgradeSkills[1].onClick.Invoke();
        Assert.True(popup.gameObject.activeSelf);
        Assert.True(popup.popupMinis[7].activeSelf);
        Assert.Equal("Missile Weapon", popup.txtNameNewSkill.text);
        popup.btnOpenNewSkills[3].onClick.Invoke();
        Assert.Equal("Composite Armor", popup.txtNameNewSkill.text);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void WingmanAndDeviceTabsOpenOnTheirListsAndATriedDeviceIsShownFirst()
    {
        Launch();
        GameStatistic.Instance.TryEquipment(TryEquipment.TryDevice, (int)DeviceKind.B52);
        UISlotUpgrade screen = UpgradeScreen();
        Assert.True(screen.upgradeTabs[2].activeSelf);
        Assert.False(screen.upgradeTabs[0].activeSelf);
        Assert.Equal(DeviceHandler.Instance.GetDeviceInfo(DeviceKind.B52).name, screen.uiSelectDeviceManager.txtNameDevice.text);
        Assert.Equal(TryEquipment.None, GameStatistic.Instance.equipmentKind);

        screen.btnOpenTabUpgrades[1].onClick.Invoke();
        Assert.True(screen.upgradeTabs[1].activeSelf);
        var wingmen = WingmanHandler.Instance.GetListAfterSort();
        Assert.Equal(wingmen.Count, screen.uiSelectWingmanManager.lstItemSlotWingman.Count);
        Assert.Equal(wingmen[0].name, screen.uiSelectWingmanManager.txtNameWingman.text);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    static AircraftField SquadField()
    {
        Store();
        Placeholders.Create("LoadingManager", null, typeof(LoadingManager));
        var go = new GameObject("AircraftField");
        go.SetActive(false);
        go.transform.SetParent(new GameObject("Menu").transform, false);
        AircraftField field = go.AddComponent<AircraftField>();
        field.slotFields = Enumerable.Range(0, 4).Select(i => Placeholders.Create("Slot" + i, go.transform, typeof(SlotAircraftField)).GetComponent<SlotAircraftField>()).ToArray();
        field.slotAircrafts = Make<RectTransform>(25, go.transform);
        field.slotWingmans = Make<RectTransform>(17, go.transform);
        Placeholders.Fill(field, 0);
        go.SetActive(true);
        return field;
    }

    [Fact]
    public void SquadFieldShowsTheSlotsAircraftAndSellsTheNextSlotForGems()
    {
        Launch();
        AircraftField field = SquadField();
        RectTransform p26 = field.slotAircrafts[(int)AircraftKind.BoeingP26Peashooter];
        Assert.Same(field.slotFields[0].transform, p26.parent);
        Assert.True(p26.gameObject.activeSelf);

        field.slotFields[2].btnSelectSlot.onClick.Invoke();
        Assert.Equal("You need to Unlock slot 2 first !", field.txtDescriptionNextSlot.text);

        field.slotFields[1].btnSelectSlot.onClick.Invoke();
        Assert.Equal("100 <sprite=3>", field.txtValuePriceSlot.text);
        Assert.Same(field.popupBuySlotAircraft, ZUIManager.Instance.CurActivePopup);
        Units.AddGem(150);
        field.btnBuySlot.onClick.Invoke();
        Assert.True(SlotHandler.Instance.GetSlot(1).isUnlocked);
        Assert.Equal(50, Units.Gem);
        Assert.False(field.popupBuySlotAircraft.gameObject.activeSelf);
        PlayerLoop.Run(2.5f);
        Assert.Empty(PlayerLoop.Exceptions);
        Assert.False(field.particleUnlockSlotField.gameObject.activeSelf);
    }

    [Fact]
    public void TappingAnOpenSlotOpensTheUpgradeScreenOnThatSlot()
    {
        Launch();
        AircraftField field = SquadField();
        var menu = new GameObject("UISlotUpgrade").AddComponent<Menu>();
        Units.AddGem(100);
        Assert.True(SlotHandler.Instance.BuySlot(1));
        field.slotFields[1].btnSelectSlot.onClick.Invoke();
        PlayerLoop.Run(0.1f);
        Assert.Same(menu, ZUIManager.Instance.CurActiveMenu);
        Assert.Equal(1, SlotHandler.Instance.CurrentSlot);
        Assert.Empty(PlayerLoop.Exceptions);
    }
}
