using System;
using System.Linq;
using ScrollSnapExtension;
using SuperScrollView;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "Menu" scene as the Unity scene and its prefabs would hold it: the ZUI menus (home, upgrade,
/// chapters) and the popups the scripts open by name, the top bar, the sprites of ResourceChapter,
/// and UIMenuManager with the panel prefabs it builds the menu from. Arrays that the scripts index
/// get the length the scene would give them; everything else is a blank placeholder.
/// </summary>
public static partial class MenuScene
{
    public static void Build()
    {
        BuildResources();

        Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        ZUIManager zui = Placeholders.Create("ZUIManager", canvas, typeof(ZUIManager)).GetComponent<ZUIManager>();
        // In scene order, as ZUIManager lists them: home, upgrade, chapters.
        Menu home = Hidden<Menu>("UIMainMenu", canvas);
        Menu upgrade = Hidden<Menu>("UISlotUpgrade", canvas);
        Menu chapters = Hidden<Menu>("UISelectChapterManager", canvas);
        upgrade.PreviousMenu = home;
        chapters.PreviousMenu = home;
        zui.CurActiveMenu = home;
        home.gameObject.SetActive(true);

        // The popups the scripts open by name.
        Hidden<Popup>("Popup_UIPanelOpenShopContainer", canvas, p => p.gameObject.AddComponent<PopupReceiveRewardContainer>());
        Hidden<Popup>("UI-PanelShop", canvas, p => Shop(p.gameObject.AddComponent<PanelShop>()));
        Hidden<Popup>("UI-PopupInfoMini", canvas, PopupInfoMini);
        Hidden<Popup>("UI-Ranking", canvas);
        Hidden<Popup>("UI_Setting_Custom", canvas, p =>
        {
            SettingManager settings = p.gameObject.AddComponent<SettingManager>();
            // Two control schemes; music and sound from 0 to 10, a light a step.
            settings.controlScheme = Many<RectTransform>(2, p.transform);
            settings.MusicOn = Many<RectTransform>(10, p.transform);
            settings.SoundOn = Many<RectTransform>(10, p.transform);
            settings.music = Child<Slider>(p.transform, s => s.maxValue = 10);
            settings.sound = Child<Slider>(p.transform, s => s.maxValue = 10);
            settings.sensivity = Child<Slider>(p.transform, s => s.maxValue = 10);
        });
        Hidden<UICommunityFollow>("UI-CommunityFollow", canvas, c =>
        {
            // Fanpage, group, Instagram, Twitter, share, then the 1, 5, 10 and 20 friends milestones.
            c.rewards = new[] { 500, 500, 500, 500, 1000, 5, 10, 20, 50 };
            c.txtRewards = Many<TextMeshProUGUI>(9, c.transform);
            c.txtClaimFriends = Many<TextMeshProUGUI>(4, c.transform);
            c.btnClaimFriends = Many<Button>(4, c.transform);
        });
        Hidden<UIProfiler>("UI-Profiler", canvas, p =>
        {
            p.popupAvatar = Hidden<Popup>("PopupAvatar", p.transform);
            p.iconSlotAircrafts = Many<Image>(4, p.transform);
            p.iconAvatars = Many<RectTransform>(ResourceChapter.Instance.spriteAvatarPilots.Length, p.transform);
            p.uIAchievementInfos = Enumerable.Range(0, 3).Select(i => new UIProfiler.UIAchievementInfo { txtValueAchievements = Many<TextMeshProUGUI>(3, p.transform) }).ToArray();
        });
        ShopObjects(canvas, home);
        CampaignObjects(canvas, home);
        EventObjects(canvas, home);
        UpgradeObjects(canvas, home);
        Placeholders.Create("PopupBounce", canvas, typeof(PopupBounce));
        Placeholders.Create("LoadingManager", canvas, typeof(LoadingManager));
        Placeholders.Create("EventSystem", null, typeof(UnityEngine.EventSystems.EventSystem));
        Placeholders.Create("NavigationTabMenu", home.transform, typeof(NavigationTabMenu)).GetComponent<NavigationTabMenu>().redDots = Many<GameObject>(2, home.transform);

        // The top bar, over every menu; its premium icon is found by name.
        GameObject topBar = new GameObject("FixedUITop", typeof(RectTransform));
        topBar.SetActive(false);
        topBar.transform.SetParent(canvas, false);
        Placeholders.Create("icon", Placeholders.Create("groupEnergys", topBar.transform).transform, typeof(Image));
        Placeholders.Fill(topBar.AddComponent<FixedUITopManager>(), 0);
        topBar.SetActive(true);

        GameObject menuObject = new GameObject("UIMenuManager");
        menuObject.SetActive(false);
        UIMenuManager menu = menuObject.AddComponent<UIMenuManager>();
        menu.scrollRectMenu = Placeholders.Create("ScrollMenu", home.transform, typeof(ScrollRect)).GetComponent<ScrollRect>();
        // The menu opens on home, the middle page.
        menu.scrollSnap = Placeholders.Create("ScrollSnapMenu", home.transform, typeof(ScrollSnapMenu)).GetComponent<ScrollSnapMenu>();
        menu.scrollSnap.startingIndex = (int)TypeContentUIMenu.Home;
        menu.rootParentUIShop = Page("PageShop", menu.scrollRectMenu.transform);
        menu.rootParentUIQuest = Page("PageQuest", menu.scrollRectMenu.transform);
        menu.rootParentUIAircraftField = Page("PageHome", menu.scrollRectMenu.transform);
        menu.rootParentUIEvent = Page("PageEvent", menu.scrollRectMenu.transform);
        menu.rootParentUINotifyNews = Page("NotifyNews", canvas);
        menu.rootParentHUD = Page("HUD", canvas);
        menu.rootParentUIUpgrade = (RectTransform)upgrade.transform;
        menu.rootParentUISelectChapter = (RectTransform)chapters.transform;
        menu.popupQuitGame = Hidden<Popup>("PopupQuitGame", canvas);
        menu.masterAudioMenu = PlayerLoop.CreatePrefab("MasterAudio_Menu");
        menu.playlistMenu = PlayerLoop.CreatePrefab("PlaylistController_Menu");

        menu.uiTutorialSystemObject = Prefab<TutorialSystem>("UITutorialSystem", Tutorial);
        menu.UIOfferManagerObject = Prefab<UIOfferManager>("UIOfferManager", OfferManager);
        // The amount label shows its text in its first child.
        menu.UIAnimationSpawnItemUIObject = Prefab<AnimationSpawnItemUI>("UIAnimationSpawnItemUI", a => Child<TextMeshProUGUI>((a.itemAmount = Page("itemAmount", a.transform).gameObject).transform));
        menu.UINotificationManagerObject = Prefab<NotificationManager>("UINotificationManager", Notifications);
        menu.uiShop = Prefab<PanelShop>("UIShop", Shop);
        menu.uiQuestManager = Prefab<UIQuestManager>("UIQuestManager", QuestManager);
        menu.uiProfiler = Prefab<UIBarProfiler>("UIBarProfiler", ProfileBar);
        menu.uiAircraftField = Prefab<AircraftField>("UIAircraftField", AircraftField);
        menu.uiEventManager = Prefab<UIEventManager>("UIEventManager", EventManager);
        menu.uiUpgrade = Prefab<UISlotUpgrade>("UISlotUpgrade", UpgradeScreen);
        menu.uiChapterManager = Prefab<UIChapterManager>("UIChapterManager", Chapters);
        menu.uiNotifyNews = Prefab<UINotifyNews>("UINotifyNews", NotifyNews);
        Placeholders.Fill(menu, 0);
        menuObject.SetActive(true);
        // A debug build's scene also holds the cheat.
        if (DebugBuild) Placeholders.Create("Cheat", canvas, typeof(Cheat));
    }

    /// <summary>Set by the start's debug-build argument.</summary>
    public static bool DebugBuild;

    /// <summary>
    /// The mini popups, each panel hidden, with its own fields and a close button: 0 and 1 an item's info,
    /// 2-5 the random modules and booster, 6 the new rank (4 slot icons; damage, HP, name), 7 a new
    /// skill (its 4 buttons).
    /// </summary>
    static void PopupInfoMini(Popup popup)
    {
        UIPopupInfoMini mini = popup.gameObject.AddComponent<UIPopupInfoMini>();
        mini.popupMinis = Many<GameObject>(8, popup.transform);
        foreach (GameObject panel in mini.popupMinis)
        {
            UnityEventTools.AddObjectPersistentListener(Child<Button>(panel.transform).onClick, mini.ClosePopup, panel);
            panel.SetActive(false);
        }
        Transform info1 = mini.popupMinis[0].transform, info2 = mini.popupMinis[1].transform;
        mini.imgIconPopupMini1 = Child<Image>(info1);
        mini.txtTitlePopupMini1 = Child<TextMeshProUGUI>(info1);
        mini.txtDescriptionPopupMini1 = Child<TextMeshProUGUI>(info1);
        mini.imgIconPopupMini2 = Child<Image>(info2);
        mini.txtTitlePopupMini2 = Child<TextMeshProUGUI>(info2);
        mini.txtDescriptionPopupMini2 = Child<TextMeshProUGUI>(info2);
        mini.btnOpenShop = Child<Button>(info2);
        Transform rank = mini.popupMinis[6].transform;
        mini.iconNewRank = Child<Image>(rank);
        mini.iconUnlockSlotPlaneNewRanks = Many<RectTransform>(4, rank);
        mini.txtValueNewRanks = Many<TextMeshProUGUI>(3, rank);
        Transform skill = mini.popupMinis[7].transform;
        mini.navNewSkill = Page("navNewSkill", skill).gameObject;
        mini.rectPanelPopupInfoNewSkillUpgrade = Page("PanelInfoNewSkill", skill);
        mini.bgOverlayNewSkill = Page("bgOverlayNewSkill", skill).gameObject;
        mini.btnOpenNewSkills = Many<Button>(4, skill);
        mini.iconNewSkill = Child<Image>(mini.rectPanelPopupInfoNewSkillUpgrade);
        mini.sliderStarUnlockAt = Child<Slider>(mini.rectPanelPopupInfoNewSkillUpgrade, s => s.maxValue = 7);
        mini.txtNameNewSkill = Child<TextMeshProUGUI>(mini.rectPanelPopupInfoNewSkillUpgrade);
        mini.txtDescriptionNewSkill = Child<TextMeshProUGUI>(mini.rectPanelPopupInfoNewSkillUpgrade);
    }

    /// <summary>The login news popups, hidden, with the children they find by name or place.</summary>
    static void NotifyNews(UINotifyNews news)
    {
        news.panelChristmasEvent = Hidden<Popup>("PanelChristmasEvent", news.transform, p => Child<Button>(p.transform).name = "btnOpenEvent");
        news.panelPremiumPack = Hidden<Popup>("PanelPremiumPack", news.transform, p =>
        {
            p.gameObject.AddComponent<Animator>();
            Transform rewards = Page("GroupReward", p.transform);
            for (int i = 0; i < 3; i++)
            {
                Transform box = Page("Box (" + i + ")", rewards);
                Child<Image>(box).name = "icon";
                Child<TextMeshProUGUI>(box).name = "txtAmount";
            }
        });
        news.popupNotifyOfferStarterPack = Hidden<Popup>("PopupNotifyOfferStarterPack", news.transform, p => Child<Button>(p.transform).name = "btnOpenOfferShop");
        news.popupNotifySupplyArrived = Hidden<Popup>("PopupNotifySupplyArrived", news.transform, p =>
        {
            foreach (string text in new[] { "txtAmountGold", "txtAmountGem", "txtCountDown" }) Child<TextMeshProUGUI>(p.transform).name = text;
            Child<Button>(p.transform).name = "btnWatchAds";
        });
        // Children 6, 7 and 8 show the bronze, gold and silver prizes; 9 is the button.
        news.popupNotifyLeaderboard = Hidden<Popup>("PopupNotifyLeaderboard", news.transform, p =>
        {
            for (int i = 0; i < 6; i++) Page("Child" + i, p.transform);
            Many<TextMeshProUGUI>(3, p.transform);
            Child<Button>(p.transform);
        });
    }

    /// <summary>The sprites, one a rank, kind, avatar or chapter, as the scene's ResourceChapter holds them.</summary>
    static void BuildResources()
    {
        GameObject go = new GameObject("ResourceChapter");
        go.SetActive(false);
        ResourceChapter resources = go.AddComponent<ResourceChapter>();
        resources.sprIconRankUnlockAircraft = Sprites(PilotRankSheet.GetDictionary().Count);
        resources.iconAircraftKinds = Sprites(Enum.GetNames(typeof(AircraftKind)).Length);
        resources.iconWingManKinds = Sprites(Enum.GetNames(typeof(WingmanKind)).Length);
        resources.iconDeviceKinds = Sprites(Enum.GetNames(typeof(DeviceKind)).Length);
        resources.iconBoostKinds = Sprites(Enum.GetNames(typeof(BoosterKind)).Length);
        resources.sprIconContainer = Sprites(Enum.GetNames(typeof(ChestKind)).Length);
        resources.spriteAvatarPilots = Sprites(10);
        resources.spriteNewUpgradeSkills = Sprites(8);
        resources.spriteNewUpgradeSkillLocks = Sprites(8);
        resources.spriteIconBells = Sprites(3);
        resources.chapterDatas = ChapterInitSheet.GetDictionary().Select(c => new ResourceChapter.ChapterData()).ToArray();
        Placeholders.Fill(resources, 0);
        go.SetActive(true);
    }

    static Sprite[] Sprites(int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite()).ToArray();
    }

    static RectTransform Page(string name, Transform parent)
    {
        GameObject page = new GameObject(name, typeof(RectTransform));
        page.transform.SetParent(parent, false);
        return (RectTransform)page.transform;
    }

    /// <summary>A prefab asset holding the script, set up by setup(), the rest filled.</summary>
    static RectTransform Prefab<T>(string name, Action<T> setup) where T : Component
    {
        GameObject prefab = PlayerLoop.CreatePrefab(name, typeof(RectTransform), typeof(T));
        T script = prefab.GetComponent<T>();
        setup(script);
        Placeholders.Fill(script, 0);
        return (RectTransform)prefab.transform;
    }

    /// <summary>A scene object that starts hidden (a menu or popup not open yet), set up, filled.</summary>
    static T Hidden<T>(string name, Transform parent, Action<T> setup = null) where T : Component
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        T script = go.AddComponent<T>();
        setup?.Invoke(script);
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform))) Placeholders.Fill(c, 0);
        return script;
    }

    /// <summary>A child object holding the script, set up by setup(), the rest filled.</summary>
    static T Child<T>(Transform parent, Action<T> setup = null) where T : Component
    {
        return (T)Placeholders.Child(parent, typeof(T), 1, c => setup?.Invoke((T)c));
    }

    /// <summary>A serializable row of a script's array, set up, its objects each a child of its own holder.</summary>
    static T Row<T>(Transform parent, Action<T> setup) where T : new()
    {
        T row = new T();
        setup(row);
        Transform holder = Page(typeof(T).Name, parent);
        foreach (var f in typeof(T).GetFields().Where(f => f.GetValue(row) == null && typeof(Component).IsAssignableFrom(f.FieldType)))
            f.SetValue(row, f.FieldType == typeof(RectTransform) ? Page(f.Name, holder) : Placeholders.Child(holder, f.FieldType, 1));
        Placeholders.Fill(row, 1);
        return row;
    }

    /// <summary>A reward's icon, whose button shows the reward's info.</summary>
    static Image IconButton(Transform parent)
    {
        return Child<Image>(parent, img => img.gameObject.AddComponent<Button>());
    }

    /// <summary>The easy, medium and hard toggles, one on at a time: a group under their parent.</summary>
    static Toggle[] DifficultyToggles(Transform parent)
    {
        Toggle[] toggles = Many<Toggle>(Enum.GetNames(typeof(DifficultKind)).Length, parent);
        ToggleGroup group = parent.gameObject.AddComponent<ToggleGroup>();
        foreach (Toggle toggle in toggles) toggle.group = group;
        return toggles;
    }

    /// <summary>count blank objects of the type under parent, as an array the scene would fill.</summary>
    static T[] Many<T>(int count, Transform parent) where T : UnityEngine.Object
    {
        return Enumerable.Range(0, count).Select(i =>
        {
            if (typeof(T) == typeof(GameObject)) return (T)(UnityEngine.Object)Page(typeof(T).Name + i, parent).gameObject;
            if (typeof(T) == typeof(RectTransform)) return (T)(UnityEngine.Object)Page(typeof(T).Name + i, parent);
            return (T)(UnityEngine.Object)Placeholders.Child(parent, typeof(T), 1);
        }).ToArray();
    }
}
