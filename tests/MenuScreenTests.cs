/*
 * Drives the Menu scene through the shared Game helpers: each test launches to create a save, sets
 * progress with Win or saved state, relaunches with LaunchMenu, then acts through buttons, the
 * back key, taps or singleton calls and reads texts and active flags. Bar and TopBar are looked up
 * on every use, so they follow whatever menu the latest launch built. Several checks rest on
 * PlayerLoop time: the durations passed to Run must outlast the animations and countdowns they
 * wait for. Setting AutoNextMenu.keyMenu before LaunchMenu makes the menu open as on a return from
 * a level.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu as the start's "Menu" scene builds it: its panels, the back key, the top bar, the
/// profile bar's popups (settings, community, profile), the tutorial, the supplies news and the
/// quest banner.
/// </summary>
public class MenuScreenTests : Game
{
    static UIMenuManager Menu => UIMenuManager.Instance;
    /// <summary>
    /// Passing true includes inactive objects, so the bar is found even while its page is hidden.
    /// </summary>
    static UIBarProfiler Bar => Menu.rootParentUIAircraftField.GetComponentInChildren<UIBarProfiler>(true);
    static FixedUITopManager TopBar => Object.FindObjectOfType<FixedUITopManager>();

    /// <summary>The back key, released for a frame.</summary>
    static void Back()
    {
        // The frame after the release lets the menu's update act on the key.
        Input.ReleaseKeyForTest(KeyCode.Escape);
        PlayerLoop.Frame();
    }

    [Fact]
    public void MenuBuildsItsPagesAndTopBarAndSendsANewPilotToChapterSelect()
    {
        Launch();
        LaunchMenu();
        Assert.Equal("PageShop", Menu.uiShop.parent.name);
        Assert.NotNull(Menu.uiShop.GetComponent<PanelShop>());
        Assert.Equal("UISlotUpgrade", Menu.uiUpgrade.parent.name);
        // A new pilot starts on Home, with energy shown against its cap of 100 and no gold.
        Assert.Equal(TypeContentUIMenu.Home, (TypeContentUIMenu)Menu.scrollSnap.actualIndex);
        Assert.Equal($"{Units.Energy}/100", TopBar.txtEnergy.text);
        Assert.Equal("0", TopBar.txtGold.text);
        // Before level 4 the pilot stays on chapter select: it has no way back.
        Assert.Equal("UISelectChapterManager", ZUIManager.Instance.CurActiveMenu.name);
        Assert.Null(ZUIManager.Instance.CurActiveMenu.PreviousMenu);
        // EscIsBack stays true, yet back leaves chapter select in place since there is no previous
        // menu.
        Assert.True(ZUIManager.Instance.EscIsBack);
        Assert.False(Menu.hideObject2.activeSelf);
        Back();
        Assert.Equal("UISelectChapterManager", ZUIManager.Instance.CurActiveMenu.name);
    }

    [Fact]
    public void BackReturnsFromASidePageToHomeWhereItAsksToQuit()
    {
        Launch();
        // Three wins open level 4, from which the menu opens on home.
        for (int i = 0; i < 3; i++)
            Win(i, DifficultKind.Easy);
        LaunchMenu();
        Assert.Equal("UIMainMenu", ZUIManager.Instance.CurActiveMenu.name);
        Menu.scrollSnap.SnapToIndex((int)TypeContentUIMenu.Shop);
        // From Shop, back snaps the carousel to Home; on Home it opens the quit popup and a third
        // press closes it.
        Back();
        Assert.Equal(TypeContentUIMenu.Home, (TypeContentUIMenu)Menu.scrollSnap.actualIndex);
        Back();
        Assert.True(Menu.popupQuitGame.gameObject.activeSelf);
        Back();
        Assert.False(Menu.popupQuitGame.gameObject.activeSelf);
    }

    [Fact]
    public void TopBarFollowsTheMoneyAndShowsUnlimitedEnergyUnderPremium()
    {
        Launch();
        LaunchMenu();
        // The gold text follows AddMoney without a relaunch, while premium shows only after the
        // next LaunchMenu.
        Units.AddMoney(250);
        Assert.Equal("250", TopBar.txtGold.text);

        SubscriptionOfferWrapper.BuySubscriptionOffer("PremiumStatusSubscription");
        LaunchMenu();
        Assert.Equal("Unlimited", TopBar.txtEnergy.text);
    }

    [Fact]
    public void SettingsShowTheSavedLevelsAndAChangeIsKeptAfterRestart()
    {
        Launch();
        LaunchMenu();
        Bar.OpenUISetting();
        SettingManager settings = ZUIManager.Instance.CurActivePopup.GetComponent<SettingManager>();
        // The music level runs 0 to 10; the default 10 lights every indicator up to index 9.
        Assert.Equal(10, settings.music.value);
        Assert.True(settings.MusicOn[9].gameObject.activeSelf);

        // At 4 an indicator past the level (index 5) goes dark, and the saved volume becomes 4 /
        // 10 = 0.4.
        settings.music.value = 4;
        Assert.False(settings.MusicOn[5].gameObject.activeSelf);
        Assert.Equal(0.4f, PersistentAudioSettings.MusicVolume.Value, 3);

        LaunchMenu();
        Bar.OpenUISetting();
        Assert.Equal(4, ZUIManager.Instance.CurActivePopup.GetComponent<SettingManager>().music.value);
    }

    [Fact]
    public void CommunityRewardsArePaidOnceForTheFanpageTheShareAndAFriendsMilestone()
    {
        Launch();
        LaunchMenu();
        Bar.OpenUIFacebook();
        var community = (UICommunityFollow)ZUIManager.Instance.CurActivePopup;
        // One frame lets the popup read the sign-in state: signed out, the share button reads
        // Login.
        PlayerLoop.Frame();
        Assert.Equal("Login", community.txtShareFB.text);
        // The second tap pays nothing: money is the fanpage reward, rewards[0], once.
        community.btnLikeFanpage.onClick.Invoke();
        community.btnLikeFanpage.onClick.Invoke();
        Assert.Equal(community.rewards[0], Units.Money);

        FB.IsLoggedIn = true;
        // Signed in without the friends permission: the answer has no friends.
        FB.GraphAnswer = "{\"name\":\"Ace\",\"picture\":{\"data\":{\"url\":\"\"}}}";
        SocialManager.Instance.FBLogIn();
        Assert.Equal("Hi, Ace\nShare game to invite friend play game and more", community.txtNotify.text);
        // Signing in again with one friend in the answer switches the notice to the friend count.
        FB.GraphAnswer = "{\"name\":\"Ace\",\"picture\":{\"data\":{\"url\":\"\"}},\"friends\":{\"data\":[{\"name\":\"Bo\"}]}}";
        SocialManager.Instance.FBLogIn();
        Assert.Equal("Hi, Ace\nYou have 1 friends play game", community.txtNotify.text);
        community.btnShareFB.onClick.Invoke();
        community.btnShareFB.onClick.Invoke();
        // Sharing twice adds rewards[4] once.
        Assert.Equal(community.rewards[0] + community.rewards[4], Units.Money);

        community.btnClaimFriends[0].onClick.Invoke();
        // Milestone 0 pays rewards[5] gems once, then reads Done; milestone 1 stays on Claim with
        // only one friend.
        community.btnClaimFriends[0].onClick.Invoke();
        // Five friends are needed for the second milestone.
        community.btnClaimFriends[1].onClick.Invoke();
        Assert.Equal(community.rewards[5], Units.Gem);
        Assert.Equal("Done", community.txtClaimFriends[0].text);
        Assert.Equal("Claim", community.txtClaimFriends[1].text);
        // The reward icons fly to their counters and go back to the pool.
        PlayerLoop.Run(3f);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void ProfileShowsThePilotAndAnEditedNameReachesTheBarOnClose()
    {
        Launch();
        LaunchMenu();
        Bar.OpenUIProfiler();
        var profile = (UIProfiler)ZUIManager.Instance.CurActivePopup;
        // A new pilot's profile shows the saved name and the name of rank 0.
        Assert.Equal(UserInfoHandler.Instance.UserInfo.name, profile.txtName.text);
        Assert.Equal(PilotRankSheet.Get(0).name, profile.txtNameRank.text);

        // The accepted name is written to the saved user info and reaches the bar's text by the
        // time the popup is closed.
        profile.txtName.text = "Ace";
        profile.AcceptEditNamePilot();
        profile.ClosePopup();
        Assert.Equal("Ace", Bar.txtName.text);
        Assert.Equal("Ace", UserInfoDataWrapper.GetUserInfo().name);
    }

    /// <summary>Back from a level with three levels open: the wingman tutorial is due.</summary>
    void ReturnFromLevelThree()
    {
        Launch();
        // Wins go on until chapter 0 reports three unlocked levels, not for a fixed count.
        for (int i = 0; CampainLevelManager.Instance.GetCampainChapter(0).NumberOfUnlockedLevel() < 3; i++)
            Win(i, DifficultKind.Easy);
        // With keyMenu at 1 the next LaunchMenu opens as on a return from a level, landing on
        // chapter select.
        AutoNextMenu.keyMenu = 1;
    }

    [Fact]
    public void WingmanTutorialStartsOnReturningToChaptersAtLevelThree()
    {
        ReturnFromLevelThree();
        LaunchMenu();
        Assert.True(TutorialSystem.Instance.runningTutorial);
        Assert.Equal(0, TutorialSystem.Instance.indexTutorial);
        // While the tutorial runs its pref reads 1 and EscIsBack is false, so back cannot leave
        // it.
        Assert.Equal(1, PlayerPrefs.GetInt(TutorialSystem.TAG_TUTORIAL_1));
        Assert.False(ZUIManager.Instance.EscIsBack);
        Assert.Equal("UISelectChapterManager", ZUIManager.Instance.CurActiveMenu.name);

        // A tutorial left unfinished is not shown again.
        AutoNextMenu.keyMenu = 1;
        LaunchMenu();
        // Relaunching mid-tutorial leaves the pref at -10 instead of 1, and no tutorial runs.
        Assert.Equal(-10, PlayerPrefs.GetInt(TutorialSystem.TAG_TUTORIAL_1));
        Assert.False(TutorialSystem.Instance.runningTutorial);
    }

    [Fact]
    public void WingmanTutorialAdvancesByTapsOnItsTargetsToItsEnd()
    {
        ReturnFromLevelThree();
        LaunchMenu();
        TutorialSystem tutorial = TutorialSystem.Instance;
        Assert.True(tutorial.popups[0].gameObject.activeSelf);
        // A tap beside the target does nothing.
        Input.TapForTest(Bar.gameObject);
        PlayerLoop.Frame();
        // currentStep stays at 1 after a tap that misses the target.
        Assert.Equal(1, tutorial.currentStep);

        // The dialog, back to home, slot 0, the wingman tab, its use button, close, play, level 3.
        for (int tap = 0; tap < 8; tap++)
        {
            // Each tap hits whatever the current step points at; half a second lets that step's
            // transition finish before the next.
            Input.TapForTest(tutorial.targetDynamicButtonOnUI.gameObject);
            PlayerLoop.Run(0.5f);
        }
        Assert.False(tutorial.runningTutorial);
        Assert.True(ZUIManager.Instance.EscIsBack);
        Assert.False(tutorial.popups[0].gameObject.activeSelf);
        // Finishing the walkthrough leaves the P47 Thunderbolt on slot 0 and back working again.
        Assert.Equal(WingmanKind.P47Thunderbolt, SlotHandler.Instance.GetSlot(0).wingmanHolding);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void APilotWithAWingmanSkipsTheWingmanTutorial()
    {
        ReturnFromLevelThree();
        // A wingman equipped before the launch sets the pref to 2, so no tutorial starts.
        SlotHandler.Instance.GetSlot(0).EquipWingman(WingmanKind.P47Thunderbolt);
        LaunchMenu();
        Assert.False(TutorialSystem.Instance.runningTutorial);
        Assert.Equal(2, PlayerPrefs.GetInt(TutorialSystem.TAG_TUTORIAL_1));
        Assert.True(ZUIManager.Instance.EscIsBack);
    }

    /// <summary>A return from a level with eight levels open and a video to watch: supplies have arrived.</summary>
    void ReturnWithSupplies()
    {
        Launch();
        for (int i = 0; CampainLevelManager.Instance.GetCampainChapter(0).NumberOfUnlockedLevel() < 8; i++)
            Win(i, DifficultKind.Easy);
        AutoNextMenu.keyMenu = 1;
        // A rewarded video must be available for the supplies popup to appear.
        IronSource.Agent.SetRewardedVideoAvailableForTest(true);
        LaunchMenu();
    }

    [Fact]
    public void ArrivedSuppliesShowTheChapterRewardAndWatchingTheVideoPaysIt()
    {
        ReturnWithSupplies();
        Popup supplies = Menu.uiNotifyNews.GetComponent<UINotifyNews>().popupNotifySupplyArrived;
        Assert.True(supplies.gameObject.activeSelf);
        Assert.Equal("1000", supplies.transform.FindInChildren("txtAmountGold").GetComponent<TMPro.TextMeshProUGUI>().text);

        int money = Units.Money, gems = Units.Gem;
        // Watching pays 1000 money and 5 gems at once, closes the popup and stops supplies being
        // offered; the seven seconds after check that the reward effects end without exceptions.
        supplies.transform.FindInChildren("btnWatchAds").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.Equal((money + 1000, gems + 5), (Units.Money, Units.Gem));
        Assert.False(supplies.gameObject.activeSelf);
        Assert.False(SupplyAdsController.Instance.IsShowSupplyAds());
        PlayerLoop.Run(7f);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void UnwatchedSuppliesCloseAfterTheirCountdownAndWaitForLater()
    {
        ReturnWithSupplies();
        Popup supplies = Menu.uiNotifyNews.GetComponent<UINotifyNews>().popupNotifySupplyArrived;
        Assert.True(supplies.gameObject.activeSelf);
        int money = Units.Money;
        // 6.5 seconds outlasts the popup's countdown: it closes without paying, and supplies are
        // no longer offered.
        PlayerLoop.Run(6.5f);
        Assert.False(supplies.gameObject.activeSelf);
        Assert.Equal(money, Units.Money);
        Assert.False(SupplyAdsController.Instance.IsShowSupplyAds());
    }

    [Fact]
    public void QuestProgressIsShownInTheBanner()
    {
        Launch();
        QuestHandler.cacheDoTheQuest.Clear();
        LaunchMenu();
        // Quest 0 is reset again and again until an UpgradeAircraft quest is in the list.
        while (!QuestHandler.Instance.lstQuest.Any(q => q.Name == "UpgradeAircraft"))
            QuestHandler.Instance.ResetQuest(0);

        // 500 money pays for the upgrade, which completes the quest and fills the banner.
        Units.AddMoney(500);
        AircraftHandler.Instance.Upgrade(AircraftKind.BoeingP26Peashooter);
        QuestNotification banner = NotificationManager.Instance.questNotificationObject;
        Assert.Equal("UpgradeAircraft", banner.txtDescription.text);
        Assert.Equal("Completed", banner.txtValueNotification.text);
    }

    /// <summary>The shop fills its offer tab at the end of the frame that opened it, before the menu's
    /// own end-of-frame step: the notice's button opens the starter pack's offer.</summary>
    [Fact]
    public void StarterPackNoticeAtLevelSevenOpensTheStarterPackOffer()
    {
        Launch();
        // Seven open levels make the starter pack notice due on the next menu launch.
        for (int i = 0; CampainLevelManager.Instance.GetCampainChapter(0).NumberOfUnlockedLevel() < 7; i++)
            Win(i, DifficultKind.Easy);
        AutoNextMenu.keyMenu = 1;
        LaunchMenu();
        Popup notice = Menu.uiNotifyNews.GetComponent<UINotifyNews>().popupNotifyOfferStarterPack;
        Assert.True(notice.gameObject.activeSelf);
        // One click hides the notice and leaves the starter pack offer as the active popup.
        notice.transform.FindInChildren("btnOpenOfferShop").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.False(notice.gameObject.activeSelf);
        Assert.Equal(UIOfferManager.Instance.popupOfferStarterPack, ZUIManager.Instance.CurActivePopup);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void MiniLoadingShownForAnOpenSlotHidesHalfASecondLater()
    {
        Launch();
        for (int i = 0; i < 3; i++)
            Win(i, DifficultKind.Easy);
        LaunchMenu();
        GameObject loading = Object.FindObjectOfType<LoadingManager>().loadingMiniRoot;
        // The loading overlay is up at 0.4 s, with the slot upgrade menu already active, and gone
        // by 0.6 s.
        Menu.uiAircraftField.GetComponent<AircraftField>().slotFields[0].btnSelectSlot.onClick.Invoke();
        PlayerLoop.Run(0.4f);
        Assert.True(loading.activeSelf);
        Assert.Equal("UISlotUpgrade", ZUIManager.Instance.CurActiveMenu.name);
        PlayerLoop.Run(0.2f);
        Assert.False(loading.activeSelf);
    }
}
