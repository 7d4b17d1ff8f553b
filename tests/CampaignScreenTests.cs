/*
 * Drives the campaign screens the way a player would: taps are onClick.Invoke calls on the menu's
 * buttons and toggles, and time passes through PlayerLoop.Run or Frame, so scene loads, popups and
 * coroutines advance frame by frame. Each test starts with Launch and LaunchMenu from the Game
 * base class and then reads state through the properties at the top, which look objects up again
 * on every access because a scene change destroys the old scene's objects. Results are checked on
 * screen, in Units and the campaign managers, and in PlayerLoop.Exceptions.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The chapter map, the level popup, the game modes' popup, the level scenes and the results
/// screen, as the start's scenes hold them.
/// </summary>
public class CampaignScreenTests : Game
{
    static UIChapterManager Chapters => Object.FindObjectOfType<UIChapterManager>();
    /// <summary>The chapter wrap shown, in the middle slot.</summary>
    static ItemChapterWrap Map => Chapters.itemChapters.Single(w => ((RectTransform)w.transform).anchoredPosition.x == 1620);
    /// <summary>
    /// Valid only while the level popup is the current popup; after Back or a scene change it reads
    /// whatever popup is current.
    /// </summary>
    static UISelectModeGameManager LevelPopup => ZUIManager.Instance.CurActivePopup.GetComponent<UISelectModeGameManager>();
    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>The results screen's button, back to the Menu.</summary>
    static void Continue()
    {
        // Four seconds is about 240 frames of a sixtieth of a second, so the results screen exists
        // before FindObjectOfType looks for it.
        PlayerLoop.Run(4f);
        Object.FindObjectOfType<EndGame>().transform.FindInChildren("btnNextChapter").GetComponent<Button>().onClick.Invoke();
        // Two more seconds for the return to Menu; the last assert checks that no script threw
        // during the whole level and results run.
        PlayerLoop.Run(2f);
        Assert.Equal("Menu", Scene);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    static UIModeGame OpenMode(int index)
    {
        // Index 0 opens the Bombarding mode and 1 the Protect mode, as the scene asserts in the
        // mode test show.
        Chapters.btnNavGameModes[index].onClick.Invoke();
        return ZUIManager.Instance.CurActivePopup.transform.FindInChildren("Panel").GetComponent<UIModeGame>();
    }

    [Fact]
    public void ALevelPlayedFromTheMapSpendsEnergyAndItsBoostAndItsWinAndLossShowTheirResultsAndAreKept()
    {
        Launch();
        LaunchMenu();
        // One BackUpFuel boost, so the popup's boost button can select it and the level's start
        // can use it, leaving 0.
        BoostInfo fuel = BoostHandler.Instance.GetBoost(BoosterKind.BackUpFuel);
        fuel.AddBoostNumber(1);

        Map.uiSelectLevels[0].btnSelectLevel.onClick.Invoke();
        Assert.Equal("UIRoot_SelectModeGameManager", ZUIManager.Instance.CurActivePopup.name);
        Assert.Equal("Level 1 - Chapter 1", LevelPopup.txtNameLevel.text);
        Assert.Equal("550", LevelPopup.itemRewards[0].txtAmount.text);
        LevelPopup.btnBoosts[(int)BoosterKind.BackUpFuel].onClick.Invoke();
        LevelPopup.btnPlayGame.onClick.Invoke();
        // A tenth of a second is about six frames; an asynchronous load needs at least two ends of
        // frame, one to reach 0.9 progress and one to activate.
        PlayerLoop.Run(0.1f);
        Assert.Equal("Level", Scene);
        // Level 1 on Easy costs 5 of the 30 energy.
        Assert.Equal(30 - 5, Units.Energy);
        Assert.Equal(0, fuel.numberOfBoost);

        // A win with 40 money collected pays the level's 550 shown in the popup plus those 40.
        LevelScenes.End(true, 40);
        Continue();
        Assert.Equal(550 + 40, Units.Money);
        Assert.Equal("UISelectChapterManager", ZUIManager.Instance.CurActiveMenu.name);
        // Level 1 shows its first star and level 2 becomes the running level.
        Assert.True(Map.uiSelectLevels[0].stars[0].gameObject.activeSelf);
        Assert.True(Map.uiSelectLevels[1].iconLevelRunning.gameObject.activeSelf);

        Map.uiSelectLevels[1].btnSelectLevel.onClick.Invoke();
        LevelPopup.btnPlayGame.onClick.Invoke();
        PlayerLoop.Run(0.1f);
        // A loss still pays the 30 collected and costs another 5 energy, but level 2 earns no star
        // and stays the running level.
        LevelScenes.End(false, 30);
        PlayerLoop.Run(4f);
        EndGame end = Object.FindObjectOfType<EndGame>();
        Assert.Equal("30", end.uiGruopSlotRewards1[0].txtAmountItem.text);
        Continue();

        // LaunchMenu again rebuilds the map, so these asserts read what was kept rather than what
        // the old screen showed.
        LaunchMenu();
        Assert.Equal(550 + 40 + 30, Units.Money);
        Assert.Equal(30 - 5 - 5, Units.Energy);
        Assert.True(Map.uiSelectLevels[0].stars[0].gameObject.activeSelf);
        Assert.False(Map.uiSelectLevels[1].stars[0].gameObject.activeSelf);
        Assert.True(Map.uiSelectLevels[1].iconLevelRunning.gameObject.activeSelf);
    }

    /// <summary>A long shake across the view, started as the level's spawned objects start it; the camera's x halfway.</summary>
    static float ShakeLevel(int level)
    {
        Map.uiSelectLevels[level].btnSelectLevel.onClick.Invoke();
        LevelPopup.btnPlayGame.onClick.Invoke();
        PlayerLoop.Run(0.1f);
        EventCameraShake shake = Object.FindObjectOfType<EventCameraShake>();
        // Keys (0,0) and (1,1) make Evaluate a straight line, and a 10 second duration keeps the
        // shake running well past the half second waited below.
        shake.onShakeEnable = true;
        shake.duration = 10f;
        shake.strenght.x = shake.strenght.y = 1f;
        shake.curve.keys = new[] { new Keyframe(), new Keyframe { time = 1f, value = 1f } };
        shake.OnSpawned();
        PlayerLoop.Run(0.5f);
        // The camera's depth of -10 must hold while its x moves.
        Assert.Equal(-10f, Camera.main.transform.localPosition.z);
        return Camera.main.transform.localPosition.x;
    }

    [Fact]
    public void ACameraShakeKeepsTheCameraDepthAndOneCutShortByLeavingTheLevelLetsTheNextLevelShake()
    {
        Launch();
        LaunchMenu();
        // Level 0's 10 second shake is still running when End and Continue leave it after at least
        // 0.5 + 4 + 2 = 6.5 s; level 1 must still shake to a nonzero x.
        Assert.NotEqual(0f, ShakeLevel(0));
        LevelScenes.End(true, 40);
        Continue();
        Assert.NotEqual(0f, ShakeLevel(1));
    }

    [Fact]
    public void TooLittleEnergyOrALockedLevelOrDifficultyIsRefusedAndShowsWhy()
    {
        Launch();
        LaunchMenu();
        Map.uiSelectLevels[1].btnSelectLevel.onClick.Invoke();
        LevelPopup.btnPlayGame.onClick.Invoke();
        // Level 2 is still locked, so play only writes the reason into txtNotify.
        Assert.Equal("NotUnlockLevel", LevelPopup.txtNotify.text);
        ZUIManager.Instance.Back();

        Map.uiSelectLevels[0].btnSelectLevel.onClick.Invoke();
        UISelectModeGameManager popup = LevelPopup;
        // Sets energy to 4, one short of the 5 level 1 costs, so play opens the energy shop popup
        // instead of the level.
        Units.AddEnergy(4 - Units.Energy);
        popup.btnPlayGame.onClick.Invoke();
        Assert.Equal("UI-ShopEnergy", ZUIManager.Instance.CurActivePopup.name);
        ZUIManager.Instance.Back();

        // Setting isOn switches off the group's other toggles and fires onValueChanged; Medium is
        // still locked, so play refuses it.
        popup.toggleDifficultys[1].isOn = true;
        popup.btnPlayGame.onClick.Invoke();
        Assert.Equal("NotUnlockDifficult", popup.txtNotify.text);
        // Choosing Easy again sets the manager's difficulty; half a second later the scene is
        // still Menu and energy is still 4, so no play started.
        popup.toggleDifficultys[0].isOn = true;
        Assert.Equal(DifficultKind.Easy, CampainLevelManager.Instance.CurrentDifficult);
        PlayerLoop.Run(0.5f);
        Assert.Equal("Menu", Scene);
        Assert.Equal(4, Units.Energy);
    }

    [Fact]
    public void EachGameModePlaysFromItsPopupToItsResultsSpendingATurn()
    {
        Launch();
        LaunchMenu();
        UIModeGame mode = OpenMode(0);
        // Five turns, none spent yet.
        Assert.Equal("play 5/5", mode.txtCountTurnPlayGame.text);
        mode.btnPlayGame.onClick.Invoke();
        PlayerLoop.Run(0.1f);
        Assert.Equal("Bombarding", Scene);
        // The play spent one of the five turns.
        Assert.Equal(4, BombardingLevelManager.Instance.GetTurnRemain());
        // Score 7 must reach both the results screen and the user's entry on the fake leaderboard.
        LevelScenes.End(true, 20, score: 7);
        PlayerLoop.Run(4f);
        Assert.Equal("7", Object.FindObjectOfType<EndGame>().txtScore.text);
        Assert.Equal(7, FakeLeaderboardHandler.Instance.ListBombardingLeaderboard.Single(u => u.isUser).score);
        Continue();
        Assert.Equal(20, Units.Money);

        mode = OpenMode(1);
        mode.btnPlayGame.onClick.Invoke();
        PlayerLoop.Run(0.1f);
        Assert.Equal("Protect", Scene);
        Assert.Equal(4, ProtectionLevelManager.Instance.GetTurnRemain());
        // 4600 HP kept pays 2000 money and one golden wingman module, the same as CampaignTests
        // gets for 4600 at difficulty 0.
        LevelScenes.End(true, 0, hpKept: 4600);
        Continue();
        Assert.Equal(20 + 2000, Units.Money);
        Assert.Equal(1, Units.ModuleGoldenWingman);
    }

    [Fact]
    public void TheChapterMapSwipesThroughEveryChapterAndBack()
    {
        Launch();
        LaunchMenu();
        var names = new System.Collections.Generic.List<string> { Chapters.txtNameChapter.text };
        for (int i = 1; i <= 4; i++)
        {
            // One frame per snap lets the map settle; the index goes 1, 2, 3, 0, so the map wraps
            // where NextChapter stops at 3.
            Chapters.scrollWrap.SnapToNext();
            PlayerLoop.Frame();
            Assert.Equal(i % 4, Map.tempIndexChapter);
            Assert.Equal(i % 4, CampainLevelManager.Instance.CurrentChapter);
            names.Add(Chapters.txtNameChapter.text);
        }
        Assert.Empty(PlayerLoop.Exceptions);
        // Five names, four distinct, and the fifth equals the first.
        Assert.Equal(4, names.Distinct().Count());
        Assert.Equal(names[0], names[4]);
    }

    [Fact]
    public void AGameModesRedDotShowsOnlyWhileItHasTurns()
    {
        Launch();
        LaunchMenu();
        // Dot 0 belongs to Bombarding, whose turns the loop spends, and dot 1 to Protect, which is
        // untouched.
        Assert.True(Chapters.redDotNotifys[0].activeSelf);
        while (BombardingLevelManager.Instance.CheckCanPlay()) BombardingLevelManager.Instance.PlayBombarding();

        LaunchMenu();
        Assert.False(Chapters.redDotNotifys[0].activeSelf);
        Assert.True(Chapters.redDotNotifys[1].activeSelf);
    }

    [Fact]
    public void ATriedDeviceFliesInTheTryAndTheTryReturnsToTheUpgradeScreen()
    {
        Launch();
        for (int i = 0; i < 3; i++) Win(i, DifficultKind.Easy);
        LaunchMenu();
        ZUIManager.Instance.OpenMenu("UISlotUpgrade");
        UISelectDeviceManager devices = UIMenuManager.Instance.uiUpgrade.GetComponent<UISlotUpgrade>().uiSelectDeviceManager;
        // Tab 2 lists devices; the test opens the first one not yet bought, since only such a
        // device is tried.
        devices.uiSlotUpgrade.btnOpenTabUpgrades[2].onClick.Invoke();
        devices.lstItemSlotDevice[devices.listDeviceInfoCache.FindIndex(d => d.state != EquipmentState.Bought)].btnOpenDetailDevice.onClick.Invoke();
        devices.btnTryItNow.onClick.Invoke();
        PlayerLoop.Run(0.1f);
        Assert.Equal("TryEquipment", Scene);
        DeviceController device = Object.FindObjectOfType<DeviceController>();
        // The device button must show the in-game icon of the tried kind, the same Sprite
        // instance.
        Assert.Same(device.iconDeviceInGames[GameStatistic.Instance.kindOfModuleToTry], device.imgButtonDevice.sprite);
        // Kept now to compare with the name the upgrade screen shows after the return.
        string tried = DeviceHandler.Instance.GetDeviceInfo((DeviceKind)GameStatistic.Instance.kindOfModuleToTry).name;

        // Ending the try returns within two seconds to Menu with the upgrade menu open on the
        // tried device.
        LevelScenes.End(true, 0);
        PlayerLoop.Run(2f);
        Assert.Equal("Menu", Scene);
        Assert.Equal("UISlotUpgrade", ZUIManager.Instance.CurActiveMenu.name);
        Assert.Equal(tried, UIMenuManager.Instance.uiUpgrade.GetComponent<UISlotUpgrade>().uiSelectDeviceManager.txtNameDevice.text);
        Assert.Empty(PlayerLoop.Exceptions);
    }
}
