/*
 * Drives the Menu scene's popups through the shared Game harness. Each test launches and wins
 * levels with Win to reach a state, then enters the menu with LaunchMenu. It taps buttons by
 * invoking their onClick and reads the popup that ZUIManager reports as active. A closing
 * LaunchMenu in several tests checks that the state reached is read back from the save rather than
 * held in memory. The debug test sets a static flag on MenuScene and restores it in a finally
 * block, because that flag would otherwise carry into later tests.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The popups that several screens open, as the start's Menu scene holds them: the mini info popup
/// (a rank-up), the shop popup and the container popup; and the debug build's cheat.
/// </summary>
public class PopupScreenTests : Game
{
    /// <summary>
    /// Passing true includes inactive children, so the chapter manager is found even while its
    /// screen is closed.
    /// </summary>
    static UIChapterManager Chapters => UIMenuManager.Instance.rootParentUISelectChapter.GetComponentInChildren<UIChapterManager>(true);

    [Fact]
    public void ARankUpFromWonLevelsShowsTheNewRankAndIsKeptAfterARelaunch()
    {
        Launch();
        // Five hard wins raise pilotRank to 1; the rank-up popup appears on the next menu launch,
        // not during play.
        for (int i = 0; i < 5; i++)
            Win(i, DifficultKind.Hard);
        LaunchMenu();
        Assert.Equal(1, UserInfoHandler.Instance.UserInfo.pilotRank);
        var mini = (UIPopupInfoMini)UIPopupInfoMini.Instance;
        Assert.Equal("UI-PopupInfoMini", ZUIManager.Instance.CurActivePopup.name);
        Assert.True(mini.popupMinis[6].activeSelf);
        Assert.Equal("Private", mini.txtValueNewRanks[2].text);
        Assert.Equal("+2%", mini.txtValueNewRanks[0].text);

        // The panel's close button closes the popup once no panel shows.
        mini.popupMinis[6].GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.False(mini.gameObject.activeSelf);

        // A second menu launch must neither lose the rank nor raise it again.
        LaunchMenu();
        Assert.Equal(1, UserInfoHandler.Instance.UserInfo.pilotRank);
    }

    [Fact]
    public void TheChapterScreensShopOpensTheShopPopupOnItsGemTab()
    {
        // From level 4 the chapter screen shows its nav buttons.
        Launch();
        for (int i = 0; i < 3; i++)
            Win(i, DifficultKind.Easy);
        LaunchMenu();
        ZUIManager.Instance.OpenMenu("UISelectChapterManager");
        Chapters.groupButtonNavUIChapterManager.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
        PanelShop shop = ZUIManager.Instance.CurActivePopup.GetComponent<PanelShop>();
        Assert.Equal("UI-PanelShop", shop.name);
        PlayerLoop.Frame();
        Assert.True(shop.shopTabs[3].activeSelf);
        Assert.False(shop.shopTabs[0].activeSelf);
        // Exceptions raised inside frame updates are collected in PlayerLoop.Exceptions rather
        // than thrown, so this check is where a failure in the shop's update would show.
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void AChaptersContainerIsClaimedOnceAndOpenedInTheContainerPopupAndIsKept()
    {
        Launch();
        // Four hard wins earn the stars for one chapter container and also enough honor for a
        // rank-up popup, which opens over the menu.
        for (int i = 0; i < 4; i++)
            Win(i, DifficultKind.Hard);
        LaunchMenu();
        // The rank-up that the honor brought is closed first.
        ZUIManager.Instance.Back();
        ZUIManager.Instance.OpenMenu("UISelectChapterManager");
        PlayerLoop.Frame();
        Chapters.btnOpenContainer.onClick.Invoke();
        PopupReceiveRewardContainer popup = ZUIManager.Instance.CurActivePopup.GetComponent<PopupReceiveRewardContainer>();
        Assert.Equal("Chapter Container", popup.txtNameContainer.text);
        Assert.Equal("x1", popup.txtAmountContainer.text);

        // The first tap opens the single container and leaves x0; the second tap, with none left,
        // closes the popup.
        popup.btnOpenContainer.onClick.Invoke();
        Assert.StartsWith("+", popup.txtRewards.text);
        Assert.Equal("x0", popup.txtAmountContainer.text);
        popup.btnOpenContainer.onClick.Invoke();
        Assert.False(popup.gameObject.activeSelf);
        // The 12 stars opened one box: the button waits for 20.
        Chapters.btnOpenContainer.onClick.Invoke();
        Assert.Null(ZUIManager.Instance.CurActivePopup);
        Assert.Equal(0, CampainLevelManager.Instance.GetCampainChapter(0).GetNumberOfBoxCanOpen());

        LaunchMenu();
        // After a relaunch the chapter's container counter still shows the one box opened, so the
        // claim was saved.
        Assert.Equal(1, CampainLevelManager.Instance.GetCampainChapter(0).GetCurrentContainerBox());
    }

    [Fact]
    public void OnlyADebugBuildsMenuHoldsTheCheat()
    {
        Launch();
        LaunchMenu();
        Assert.Null(Object.FindObjectOfType<Cheat>());
        MenuScene.DebugBuild = true;
        try
        {
            LaunchMenu();
            Assert.NotNull(Object.FindObjectOfType<Cheat>());
            // Entering the menu with the flag set builds the Cheat object, and the test expects it
            // to grant at least 10000 gems and set the highest level to 5.
            Assert.InRange(GameUnitWrapper.Instance.Gem, 10000, int.MaxValue);
            Assert.Equal(5, CampainLevelManager.Instance.HighestLevel);
        }
        finally
        {
            MenuScene.DebugBuild = false;
        }
    }
}
