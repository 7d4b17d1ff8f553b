using System;
using System.Linq;
using ScrollSnapExtension;
using SuperScrollView;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The Menu scene's upgrade screen and squad field.</summary>
public static partial class MenuScene
{
    /// <summary>The squad field on the home page: four slots, a plane a kind.</summary>
    static void AircraftField(AircraftField f)
    {
        f.slotFields = Many<SlotAircraftField>(4, f.transform);
        f.slotAircrafts = Many<RectTransform>(Enum.GetNames(typeof(AircraftKind)).Length, f.transform);
        f.slotWingmans = Many<RectTransform>(Enum.GetNames(typeof(WingmanKind)).Length, f.transform);
    }

    /// <summary>
    /// The upgrade screen: 16 children first (9 the slot tabs, 13-15 the locks of slots 1-3), then
    /// the aircraft, wingman and device tabs.
    /// </summary>
    static void UpgradeScreen(UISlotUpgrade screen)
    {
        for (int i = 0; i < 16; i++) Page("Child" + i, screen.transform);
        Placeholders.Fill(screen.transform.GetChild(9).gameObject.AddComponent<GroupNavTabSelect>(), 1);
        screen.uiSelectAircraftManager = Tab<UISelectAircraftManager, ItemAircraftWrap, ItemSlotAircraft>(screen, "uiListViewDetailAircrafts", "uiSelectAircraftManager", typeof(AircraftKind));
        screen.uiSelectWingmanManager = Tab<UISelectWingmanManager, ItemWingmanWrap, ItemSlotWingman>(screen, "uiListViewDetailWingmans", "uiSelectWingmanManager", typeof(WingmanKind));
        screen.uiSelectDeviceManager = Tab<UISelectDeviceManager, ItemDeviceWrap, ItemSlotDevice>(screen, "uiListViewDetailDevices", "uiSelectDeviceManager", typeof(DeviceKind));
        screen.uiSelectDeviceManager.txtValueInfos = Many<TextMeshProUGUI>(4, screen.transform);
        screen.particleUpgrade = Child<ParticleSystem>(screen.transform);
        screen.particleUsePlane = Child<ParticleSystem>(screen.transform);
        screen.upgradeTabs = new[] { screen.uiSelectAircraftManager.gameObject, screen.uiSelectWingmanManager.gameObject, screen.uiSelectDeviceManager.gameObject };
        screen.btnOpenTabUpgrades = Many<Button>(3, screen.transform);
        screen.redDotNotify = Many<GameObject>(3, screen.transform);
    }

    /// <summary>An upgrade tab: one detail wrap (Awake clones it three times) and the list's row prefab.</summary>
    static TTab Tab<TTab, TWrap, TCell>(UISlotUpgrade screen, string wraps, string managerField, Type kinds)
        where TTab : ScrollLoopManager where TWrap : Component where TCell : ScrollLoopSubItem
    {
        return Child<TTab>(screen.transform, tab =>
        {
            Placeholders.Set(tab, "uiSlotUpgrade", screen);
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
            row.mItemList.Add(Child<TCell>(row.transform));
            tab.mLoopListView = Child<LoopListView2>(tab.transform);
            tab.mLoopListView.mItemPrefabDataList.Add(new ItemPrefabConfData { mItemPrefab = row.gameObject });
            Placeholders.Set(tab, "imgNewUpgradeSkills", Many<Button>(4, tab.transform));
            Placeholders.Set(tab, "iconLockSkills", Many<RectTransform>(3, tab.transform));
            Placeholders.Set(tab, "scrollSnap", Child<ScrollSnapWrap>(tab.transform, s => { s.countElementChilds = 3; s.content = pages; }));
        });
    }

    /// <summary>The upgrade screen's popups.</summary>
    static void UpgradeObjects(Transform canvas, Menu home)
    {
    }
}
