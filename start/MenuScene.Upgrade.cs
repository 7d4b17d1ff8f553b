using System;
using System.Linq;
using UnityEditor.Events;
using ScrollSnapExtension;
using Spine.Unity;
using SuperScrollView;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The Menu scene's upgrade screen and squad field.</summary>
public static partial class MenuScene
{
    /// <summary>
    /// The squad field on the home page: four slots, and a plane and a wingman a kind, hidden in
    /// the store until a slot holds them; each plane is a Spine graphic that plays its intro.
    /// </summary>
    static void AircraftField(AircraftField f)
    {
        f.slotFields = Many<SlotAircraftField>(4, f.transform);
        // The play button opens the chapter map.
        f.btnPlayGame = Child<Button>(f.transform);
        UnityEventTools.AddStringPersistentListener(f.btnPlayGame.onClick, ZUIManager.Instance.OpenMenu, "UISelectChapterManager");
        f.popupBuySlotAircraft = Hidden<Popup>("PopupBuySlotAircraft", f.transform);
        f.popupNextSlot = Hidden<Popup>("PopupNextSlot", f.transform);
        f.slotStorePlane = Page("slotStorePlane", f.transform);
        f.slotAircrafts = Stored(typeof(AircraftKind), f.slotStorePlane, typeof(SkeletonGraphic), typeof(AutoNextStatePlaneAircraftField));
        f.slotWingmans = Stored(typeof(WingmanKind), f.slotStorePlane);
    }

    /// <summary>A hidden object a kind, named after it, holding these scripts.</summary>
    static RectTransform[] Stored(Type kinds, Transform store, params Type[] scripts)
    {
        return Enum.GetNames(kinds).Select(name =>
        {
            RectTransform icon = Page(name, store);
            icon.gameObject.SetActive(false);
            foreach (Type t in scripts) icon.gameObject.AddComponent(t);
            return icon;
        }).ToArray();
    }

    /// <summary>
    /// The upgrade screen: 16 children first (9 the slot tabs, 13-15 the locks of slots 1-3), then
    /// the aircraft, wingman and device tabs, their tab row and the attack preview's popup.
    /// </summary>
    static void UpgradeScreen(UISlotUpgrade screen)
    {
        for (int i = 0; i < 16; i++) Page("Child" + i, screen.transform);
        GroupNavTabSelect slotTabs = screen.transform.GetChild(9).gameObject.AddComponent<GroupNavTabSelect>();
        NavTabs(slotTabs, 4);
        // A slot's tab opens that slot.
        for (int i = 0; i < 4; i++) UnityEventTools.AddIntPersistentListener(slotTabs.btnOpenNavTab[i].onClick, screen.OnClickOpenSlot, i);
        // A rank has 11 levels of an aircraft, 6 of a wingman, 4 of a device; the cost tables' rows are the levels.
        screen.uiSelectAircraftManager = Tab<UISelectAircraftManager, ItemAircraftWrap, ItemSlotAircraft>(screen, "uiListViewDetailAircrafts", "uiSelectAircraftManager", typeof(AircraftKind), 11, GameUnitToUpgradeAircraftSheet.GetDictionary().Count, tab => tab.ResetDetailAircraft);
        screen.uiSelectWingmanManager = Tab<UISelectWingmanManager, ItemWingmanWrap, ItemSlotWingman>(screen, "uiListViewDetailWingmans", "uiSelectWingmanManager", typeof(WingmanKind), 6, GameUnitToUpgradeWingmanSheet.GetDictionary().Count, tab => tab.ResetDetailWingman);
        screen.uiSelectDeviceManager = Tab<UISelectDeviceManager, ItemDeviceWrap, ItemSlotDevice>(screen, "uiListViewDetailDevices", "uiSelectDeviceManager", typeof(DeviceKind), 4, GameUnitToUpgradeDeviceSheet.GetDictionary().Count, tab => tab.ResetDetailDevice);
        screen.uiSelectDeviceManager.txtValueInfos = Many<TextMeshProUGUI>(4, screen.transform);
        screen.particleUpgrade = Child<ParticleSystem>(screen.transform);
        screen.particleUsePlane = Child<ParticleSystem>(screen.transform);
        screen.upgradeTabs = new[] { screen.uiSelectAircraftManager.gameObject, screen.uiSelectWingmanManager.gameObject, screen.uiSelectDeviceManager.gameObject };
        // The tab row's buttons are the screen's tab buttons.
        screen.groupNavTabSelect = Child<GroupNavTabSelect>(screen.transform, nav => NavTabs(nav, 3));
        screen.btnOpenTabUpgrades = screen.groupNavTabSelect.btnOpenNavTab;
        screen.redDotNotify = Many<GameObject>(3, screen.transform);
        // The not-enough popup, hidden, with its shop button.
        screen.popNotEnoughMoney = Hidden<Popup>("PopNotEnoughMoney", screen.transform, p => screen.btnOpenShopMoney = Child<Button>(p.transform));
        // Its close button ends the preview and goes back to the screen.
        screen.popupPreviewSpreadAttack = Hidden<Popup>("PopupPreviewSpreadAttack", screen.transform, p => Child<Button>(p.transform, close =>
        {
            UnityEventTools.AddPersistentListener(close.onClick, screen.ClosePreviewSpreadAttack);
            UnityEventTools.AddPersistentListener(close.onClick, screen.Back);
        }));
    }

    /// <summary>A row of tabs: a button a tab, each holding its active and inactive image and its text.</summary>
    static void NavTabs(GroupNavTabSelect nav, int count)
    {
        nav.btnOpenNavTab = Many<Button>(count, nav.transform);
        nav.imgTabActive = nav.btnOpenNavTab.Select(b => Child<Image>(b.transform).gameObject).ToArray();
        nav.imgTabDeactive = nav.btnOpenNavTab.Select(b => Child<Image>(b.transform).gameObject).ToArray();
        nav.textTab = nav.btnOpenNavTab.Select(b => Child<TextMeshProUGUI>(b.transform)).ToArray();
        nav.colorTextActive = Color.white;
        nav.colorTextDeactive = new Color(0.5f, 0.5f, 0.5f);
    }

    /// <summary>
    /// An upgrade tab: one detail wrap (Awake clones it three times), the list's row prefab, and the
    /// bars of the item's rank (stars, up to the last level's) and of its level within the rank;
    /// the carousel's snap resets the tab's detail.
    /// </summary>
    static TTab Tab<TTab, TWrap, TCell>(UISlotUpgrade screen, string wraps, string managerField, Type kinds, int levelsPerRank, int levels, Func<TTab, UnityEngine.Events.UnityAction> resetDetail)
        where TTab : ScrollLoopManager where TWrap : Component where TCell : ScrollLoopSubItem
    {
        return Child<TTab>(screen.transform, tab =>
        {
            Placeholders.Set(tab, "uiSlotUpgrade", screen);
            int stars = (levels - 1) / levelsPerRank + 1;
            Placeholders.Set(tab, "sliderBarStar", Child<Slider>(tab.transform, s => s.maxValue = stars));
            Placeholders.Set(tab, "sliderBarLevel", Child<Slider>(tab.transform, s => s.maxValue = levelsPerRank - 1));
            TWrap wrap = Child<TWrap>(tab.transform, w =>
            {
                Placeholders.Set(w, managerField, tab);
                Placeholders.Set(w, "spinePlane", Many<RectTransform>(Enum.GetNames(kinds).Length, w.transform));
            });
            // A page is 750 wide: the carousel shows its page at x 750, the wraps' middle.
            wrap.GetComponent<RectTransform>().sizeDelta = new Vector2(750, 0);
            Placeholders.Set(tab, wraps, new[] { wrap });
            RectTransform pages = Page("ItemWraps", tab.transform);
            Placeholders.Set(tab, "rootItemWrapTransform", pages);
            ScrollLoopItem row = Child<ScrollLoopItem>(tab.transform);
            row.name = tab.namePrefabItem;
            // The row's star bar has the tab's maximum.
            row.mItemList.Add(Child<TCell>(row.transform, cell => Placeholders.Set(cell, "sliderStar", Child<Slider>(cell.transform, s => s.maxValue = stars))));
            tab.mLoopListView = Child<LoopListView2>(tab.transform);
            tab.mLoopListView.mItemPrefabDataList.Add(new ItemPrefabConfData { mItemPrefab = row.gameObject });
            Placeholders.Set(tab, "imgNewUpgradeSkills", Many<Button>(4, tab.transform));
            Placeholders.Set(tab, "iconLockSkills", Many<RectTransform>(3, tab.transform));
            Placeholders.Set(tab, "scrollSnap", Child<ScrollSnapWrap>(tab.transform, s =>
            {
                s.countElementChilds = 3;
                s.content = pages;
                UnityEventTools.AddPersistentListener(s.onSnap, resetDetail(tab));
            }));
        });
    }

    /// <summary>The upgrade screen's popups.</summary>
    static void UpgradeObjects(Transform canvas, Menu home)
    {
        Hidden<Popup>("UI-Promote", canvas, p => p.gameObject.AddComponent<UIPromote>());
    }
}
