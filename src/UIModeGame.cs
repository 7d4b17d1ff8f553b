/*
 * Fills and drives the game mode panel for one of four modes. SetupUIGameMode shows the mode's
 * artwork, texts and rank icons, wires the play button, then selects the first difficulty.
 * OnSelectedDifficulty reads the chosen toggle, asks the mode's level manager for that
 * difficulty's data and fills the reward slots with targets, amounts, icons and info buttons.
 * cacheIndexDifficulty skips repeated work for the same difficulty, and CloseModeGame resets it so
 * the next setup refreshes the rewards. Bombarding and Protect have full data, while Special and
 * Stealth only get a play action.
 */
using System;
using DG.Tweening;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIModeGame : MonoBehaviour
{
    [Header("UI")]
    public RectTransform overlayPopup;
    public ScrollRect scrollUIGameMode;

    public Toggle[] toggleDifficultys;
    public Button btnPlayGame;

    public Image imgArtwork;
    public TextMeshProUGUI txtTitleModeGame;
    public TextMeshProUGUI txtDescriptionReward;
    public TextMeshProUGUI txtCountTurnPlayGame;
    public Image[] iconRankDifficultys;
    public Transform cacheRootParentGroupReward;
    public ItemReward[] itemRewardGameModes;

    [Serializable]
    public class ItemReward
    {
        public Image imgIcon;
        public TextMeshProUGUI txtProgress;
        public TextMeshProUGUI txtAmount;
    }

    [Header("Resourses")]
    public Sprite[] sprArtWorks;

    /// <summary>
    /// -1 means no difficulty has been applied yet, so the first selection always refreshes.
    /// </summary>
    private int cacheIndexDifficulty = -1;
    private GameModeKind cacheGameModeKind;

    public enum GameModeKind
    {
        Bombarding,
        Protect,
        Special,
        Stealth,
    }

    public void SetupUIGameMode(GameModeKind gameModeKindInput)
    {
        cacheGameModeKind = gameModeKindInput;
        // The mode enum value indexes sprArtWorks, so the sprite order must follow the enum. The
        // native size is then scaled by 1.5, so 200 by 120 becomes 300 by 180.
        imgArtwork.sprite = sprArtWorks[(int) gameModeKindInput];
        imgArtwork.SetNativeSize();
        imgArtwork.rectTransform.sizeDelta *= 1.5f;
        // Clears listeners from an earlier setup so that only this mode's play action runs.
        btnPlayGame.onClick.RemoveAllListeners();
        switch (gameModeKindInput)
        {
            case GameModeKind.Bombarding:
                txtTitleModeGame.SetText("Destroy Enemy Building as many as you can");
                txtDescriptionReward.SetText("Building Destroyed");
                // Each difficulty icon shows the pilot rank sprite that the Bombarding wrapper
                // gives for that difficulty index.
                for (int i = 0; i < iconRankDifficultys.Length; i++)
                {
                    iconRankDifficultys[i].sprite =
                        PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconRankUnlockAircraft[BombardingLevelInfoWrapper.GetPilotRankByDifficult(i)];
                    iconRankDifficultys[i].SetNativeSize();
                }

                Singleton<BombardingLevelManager>.Instance.CheckBombarding();
                // The click proceeds only when the manager's CheckCanPlay passes at click time;
                // PlayBombarding is then called before the Bombarding scene loads.
                btnPlayGame.onClick.AddListener(delegate
                {
                    if (Singleton<BombardingLevelManager>.Instance.CheckCanPlay())
                    {
                        Singleton<BombardingLevelManager>.Instance.PlayBombarding();
                        Singleton<LoadingManager>.Instance.LoadingSceneWithAnimation("Bombarding");
                    }
                });

                // Shows remaining turns against a fixed 5, for example "play 3/5", using the
                // TextMesh Pro SetText format.
                txtCountTurnPlayGame.SetText("play {0}/{1}", Singleton<BombardingLevelManager>.Instance.GetTurnRemain(),
                    5);
                break;
            case GameModeKind.Protect:
                txtTitleModeGame.SetText("Escort Supply Aircraft to our base safety");
                txtDescriptionReward.SetText("Supply Aircraft Health");
                for (int i = 0; i < iconRankDifficultys.Length; i++)
                {
                    iconRankDifficultys[i].sprite =
                        PersistentHumbleSingleton<ResourceChapter
                            >.Instance.sprIconRankUnlockAircraft[ProtectionLevelInfoWrapper.GetPilotRankByDifficult(i)];
                    iconRankDifficultys[i].SetNativeSize();
                }

                // Follows the same flow as Bombarding, backed by the protection manager and
                // loading the Protect scene.
                Singleton<ProtectionLevelManager>.Instance.CheckProtection();
                btnPlayGame.onClick.AddListener(delegate
                {
                    if (Singleton<ProtectionLevelManager>.Instance.CheckCanPlay())
                    {
                        Singleton<ProtectionLevelManager>.Instance.PlayProtection();
                        Singleton<LoadingManager>.Instance.LoadingSceneWithAnimation("Protect");
                    }
                });

                txtCountTurnPlayGame.SetText("play {0}/{1}", Singleton<ProtectionLevelManager>.Instance.GetTurnRemain(),
                    5);
                break;
            // Special and Stealth set only the play action; the title, reward text, rank icons and
            // turn count keep their earlier content.
            case GameModeKind.Special:
                btnPlayGame.onClick.AddListener(() => { Singleton<LoadingManager>.Instance.LoadingSceneWithAnimation("ModeSpecial"); });
                break;
            case GameModeKind.Stealth:
                btnPlayGame.onClick.AddListener(() => { Singleton<LoadingManager>.Instance.LoadingSceneWithAnimation("ModeStealth"); });
                break;
        }

        // A zero-length tween jumps the scroll back to the start. The first difficulty toggle is
        // then switched on and the selection is applied directly.
        scrollUIGameMode.DOHorizontalNormalizedPos(0, 0);
        toggleDifficultys[0].isOn = true;
        OnSelectedDifficulty(true);
    }

    /// <summary>
    /// endValue is an int, so the panel moves to the left end at 0 or the right end at 1, with
    /// OutBack briefly overshooting over 0.3 seconds.
    /// </summary>
    public void ScrollUIGameMode(int endValue)
    {
        scrollUIGameMode.DOHorizontalNormalizedPos(endValue, 0.3f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Toggle-off events are ignored. The last toggle found on wins, so toggles off, on, off give
    /// difficulty 1; nothing is rebuilt when it equals the cached one.
    /// </summary>
    public void OnSelectedDifficulty(bool state)
    {
        if (state)
        {
            int indexDifficulty = 0;
            for (int i = 0; i < toggleDifficultys.Length; i++)
            {
                if (toggleDifficultys[i].isOn)
                {
                    indexDifficulty = i;
                }
            }

            if (cacheIndexDifficulty != indexDifficulty)
            {
                cacheIndexDifficulty = indexDifficulty;

                switch (cacheGameModeKind)
                {
                    case GameModeKind.Bombarding:
                        // SetDifficult returns the level data for the difficulty. Its numberOfBase
                        // array sets how many reward slots are filled, so itemRewardGameModes
                        // needs at least that many.
                        BombardingLevelInfo dataBombarding =
                            Singleton<BombardingLevelManager>.Instance.SetDifficult(cacheIndexDifficulty);
                        for (int length = dataBombarding.numberOfBase.Length, i = 0; i < length; i++)
                        {
                            // The loop variable is copied because the click lambda below captures
                            // it; a C# for loop shares one variable, so capturing i would see its
                            // final value.
                            int index = i;
                            itemRewardGameModes[index].txtProgress.SetText("{0}", dataBombarding.numberOfBase[index]);
                            itemRewardGameModes[index].txtAmount.SetText("{0}", dataBombarding.reward[index].amount);
                            Singleton<EzDataBindingMenu>.Instance.SetupImageWithGameUnit(itemRewardGameModes[index].imgIcon,
                                dataBombarding.reward[index].kind);

                            Button btnInfo = itemRewardGameModes[index].imgIcon.GetComponent<Button>();
                            // Old listeners are cleared so each icon opens only the popup for its
                            // current reward.
                            btnInfo.onClick.RemoveAllListeners();
                            btnInfo.onClick.AddListener(() =>
                            {
                                // Forces the mini popup open, then fills it with the popup kind
                                // matching the reward; kinds not listed here get no content call.
                                UIPopupInfoMini.ForceOpen();
                                switch (dataBombarding.reward[index].kind)

                                {
                                    case GameUnit.Money:
                                        Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.Money, 0);
                                        break;
                                    case GameUnit.Gem:
                                        Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.Gems, 0);
                                        break;
                                    case GameUnit.Boost:
                                        Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RandomBooster, 0);
                                        break;
                                    case GameUnit.ModuleAircraft:
                                        Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RandomAircraftModule,
                                            0);
                                        break;
                                    case GameUnit.ModuleWingman:
                                        Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RandomWingmanModule,
                                            0);
                                        break;
                                    case GameUnit.ModuleDevice:
                                        Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RandomDeviceModule,
                                            0);
                                        break;
                                }
                            });
                        }

                        break;
                    case GameModeKind.Protect:
                        ProtectionLevelInfo dataProtect =
                            Singleton<ProtectionLevelManager>.Instance.SetDifficult(cacheIndexDifficulty);
                        for (int length = dataProtect.ratioHpRemain.Length, i = 0; i < length; i++)
                        {
                            int index = i;
                            // Protect rewards are keyed by the supply aircraft's remaining health,
                            // shown as a percentage, so 50 displays as 50%.
                            itemRewardGameModes[index].txtProgress.SetText("{0}%", dataProtect.ratioHpRemain[index]);
                            itemRewardGameModes[index].txtAmount.SetText("{0}", dataProtect.reward[index].amount);
                            Singleton<EzDataBindingMenu>.Instance.SetupImageWithGameUnit(itemRewardGameModes[index].imgIcon,
                                dataProtect.reward[index].kind);

                            Button btnInfo = itemRewardGameModes[index].imgIcon.GetComponent<Button>();
                            btnInfo.onClick.RemoveAllListeners();
                            btnInfo.onClick.AddListener(() =>
                            {
                                UIPopupInfoMini.ForceOpen();
                                // Protect maps golden module rewards instead of the plain module
                                // kinds that Bombarding uses.
                                switch (dataProtect.reward[index].kind)
                                {
                                    case GameUnit.Money:
                                        Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.Money, 0);
                                        break;
                                    case GameUnit.Gem:
                                        Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.Gems, 0);
                                        break;
                                    case GameUnit.Boost:
                                        Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RandomBooster, 0);
                                        break;
                                    case GameUnit.ModuleGoldenAircraft:
                                        Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(
                                            UIPopupInfoMini.PopupMiniKind.GoldenAircraftModule, 0);
                                        break;
                                    case GameUnit.ModuleGoldenWingman:
                                        Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.GoldenWingmanModule,
                                            0);
                                        break;
                                    case GameUnit.ModuleGoldenDevice:
                                        Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.GoldenDeviceModule,
                                            0);
                                        break;
                                }
                            });
                        }

                        break;
                    case GameModeKind.Special:
                        break;
                    case GameModeKind.Stealth:
                        break;
                }

                // Hides the reward group and shows it again 0.1 seconds later, so it reappears
                // only after the new values are in place.
                cacheRootParentGroupReward.gameObject.SetActive(false);
                DOVirtual.DelayedCall(0.1f, () => { cacheRootParentGroupReward.gameObject.SetActive(true); });
            }
        }
    }

    /// <summary>
    /// Resets the cached difficulty and turns every toggle off, so the next SetupUIGameMode starts
    /// from a fresh selection.
    /// </summary>
    public void CloseModeGame()
    {
        cacheIndexDifficulty = -1;
        for (int i = 0; i < toggleDifficultys.Length; i++)
        {
            toggleDifficultys[i].isOn = false;
        }
    }

    /// <summary>
    /// Closes the panel through the popup manager's back action.
    /// </summary>
    public void ClosePoupup()
    {
        ZUIManager.Instance.Back();
    }
}
