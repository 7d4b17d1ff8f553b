/*
 * Drives the Christmas event popup: it fills a row of bell-point rewards from
 * XmasEventInfoWrapper, tracks the bell count from XmasEventManager across three progress sliders,
 * and walks the player through claiming rewards that have become available. Start wires the
 * mission shortcut buttons and the reward row once, then subscribes to bell changes. Open starts a
 * click-driven claim sequence. OnClickReceivedReward and NextItemRewardOrNextIDReward share
 * currentIDReward, countItem, itemRewardData and getNewRewardData, showing one item per click
 * until the claimable reward ids run out; then the popup hides and the claimed marks refresh.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Doozy.Engine.Extensions;
using MoreMountains.Tools;
using RDG;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup subclass whose Open override starts the claim sequence each time the popup is shown.
/// </summary>
public class EventChristmas : Popup
{
    public TextMeshProUGUI txtCurrentNumberBell;

    /// <summary>
    /// Start indexes entries 0 to 4 directly, so at least five buttons are expected, each routed to
    /// a different menu page, game mode or shop tab.
    /// </summary>
    [Header("Item Reward Prize")]
    public Button[] btnGoMissions;

    /// <summary>
    /// Slot i shows reward i of the event config with its point target GetPointEachDatum()[i], and
    /// ChangeStateItemPrize uses the same index for the claimed mark.
    /// </summary>
    public ItemReward[] itemRewards;

    [Header("Progress Bell Prize")]
    public RectTransform[] rectIconBells;

    /// <summary>
    /// Point targets that complete each of the three sliders, taken from reward indices 3, 7 and
    /// 11, so each slider spans four rewards; filled in Start before the first OnBellChange.
    /// </summary>
    int[] maxProgress;
    public Slider[] sliderProgressEvents;

    [Header("Received Reward")]
    public RectTransform popupReceivedReward;

    public RectTransform iconGoldenModule;
    public RectTransform iconLocalModule;
    public Image iconRReward;
    public TextMeshProUGUI txtAmountRReward;
    public Button btnClaimRReward;
    [HideInInspector] public UIEventManager uiEventManager;
    /// <summary>
    /// Position in listIDReward of the reward being shown, not the reward id itself.
    /// </summary>
    private int currentIDReward;
    /// <summary>
    /// Index into itemRewardData of the next item to display for the current reward.
    /// </summary>
    private int countItem;
    /// <summary>
    /// Reward ids that were claimable when the popup opened, fetched once per Open by
    /// CheckReceivedReward.
    /// </summary>
    private int[] listIDReward;
    /// <summary>
    /// While true, the per-frame subscription keeps Esc-back and menu scrolling disabled.
    /// </summary>
    private bool runningReceivedReward;
    /// <summary>
    /// Set when the item just shown came from a chest reward, so the next click opens the container
    /// shop before the sequence moves on.
    /// </summary>
    private bool rewardChest;
    /// <summary>
    /// Amount of the last displayed chest item, passed to the container shop as its open count.
    /// </summary>
    private int maxItemChestOpen;
    /// <summary>
    /// Items returned by the latest ClaimReward call; null between rewards, which is how
    /// OnClickReceivedReward detects that every id has been handled.
    /// </summary>
    private List<ItemRewardData> itemRewardData;
    /// <summary>
    /// Guards ClaimReward so each reward id is claimed once, even though several clicks step
    /// through its items.
    /// </summary>
    private bool getNewRewardData;
    /// <summary>
    /// Holds the per-frame blocking subscription; cleared when the sequence ends.
    /// </summary>
    private CompositeDisposable iDisReceivedReward = new CompositeDisposable();
    /// <summary>
    /// DOTween id of the tweens replayed each time a new item is displayed.
    /// </summary>
    private const string tagAnimItemReward = "ZoomGroupIconReceivedReward";

    void Start()
    {
        // Moves the menu to its Home page, then opens the chapter selection menu.
        btnGoMissions[0].onClick.AddListener(() =>
        {
            UIMenuManager.Instance.scrollSnap.MoveToIndex((int) TypeContentUIMenu.Home);
            ZUIManager.Instance.OpenMenu("UISelectChapterManager");
        });

        // Reads CurActivePopup right after OpenPopup, so this depends on the new game mode popup
        // being current at once; its Panel child is then set to Bombarding.
        btnGoMissions[1].onClick.AddListener(() =>
        {
            ZUIManager.Instance.OpenPopup("UI-GameMode");
            var _panelOpen = ZUIManager.Instance.CurActivePopup.transform.FindInChildren("Panel");
            var _componentGameMode = _panelOpen.GetComponent<UIModeGame>();
            _componentGameMode.SetupUIGameMode(UIModeGame.GameModeKind.Bombarding);
            _componentGameMode.overlayPopup.gameObject.SetActive(true);
        });

        // Same route as the previous button, set to Protect mode.
        btnGoMissions[2].onClick.AddListener(() =>
        {
            ZUIManager.Instance.OpenPopup("UI-GameMode");
            var _panelOpen = ZUIManager.Instance.CurActivePopup.transform.FindInChildren("Panel");
            var _componentGameMode = _panelOpen.GetComponent<UIModeGame>();
            _componentGameMode.SetupUIGameMode(UIModeGame.GameModeKind.Protect);
            _componentGameMode.overlayPopup.gameObject.SetActive(true);
        });

        btnGoMissions[3].onClick.AddListener(() => { UIMenuManager.Instance.scrollSnap.SnapToIndex((int) TypeContentUIMenu.Quest); });

        // Snaps to the Shop page, then forces the shop panel to tab 1.
        btnGoMissions[4].onClick.AddListener(() =>
        {
            UIMenuManager.Instance.scrollSnap.SnapToIndex((int) TypeContentUIMenu.Shop);
            UIMenuManager.Instance.uiShop.GetComponent<PanelShop>().ForceOpenTabShop(1);
        });

        // The slot count comes from the inspector array, so the event config must hold at least as
        // many rewards and point targets.
        int lengthRewards = itemRewards.Length;
        for (int i = 0; i < lengthRewards; i++)
        {
            // data is declared inside the loop body, so each click handler below captures its own
            // reward rather than the last one.
            var data = XmasEventInfoWrapper.GetXmasReward(i);
            ItemReward itemReward = itemRewards[i];
            itemReward.txtProgressTarget.SetText("{0}", XmasEventInfoWrapper.GetPointEachDatum()[i]);
            itemReward.txtAmountReward.SetText("{0}", data.number);
            // kindOfEnum is a type-name string, and the first matching substring picks both the
            // icon source and the info popup shown on tap; a reward matching none keeps its
            // inspector icon and gets no new handler.
            if (data.kindOfEnum.Contains("GameUnit"))
            {
                // Here kindOfReward is cast to GameUnit, while the other branches use it as an
                // index into sprite arrays.
                Singleton<EzDataBindingMenu>.Instance.SetupImageWithGameUnit(itemReward.imgIcon, (GameUnit) data.kindOfReward);
                var _btnClick = itemReward.imgIcon.GetComponent<Button>();
                // Clearing listeners first leaves one handler per icon if this setup runs again.
                _btnClick.onClick.RemoveAllListeners();
                _btnClick.onClick.AddListener(() =>
                {
                    UIPopupInfoMini.ForceOpen();

                    // ForceOpen has already run at this point; GameUnit values other than the six
                    // module kinds skip ShowPopupMini.
                    switch ((GameUnit) data.kindOfReward)
                    {
                        case GameUnit.ModuleAircraft:
                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind
                                .RandomAircraftModule, 0);
                            break;
                        case GameUnit.ModuleWingman:
                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind
                                .RandomWingmanModule, 0);
                            break;
                        case GameUnit.ModuleDevice:
                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind
                                .RandomDeviceModule, 0);
                            break;
                        case GameUnit.ModuleGoldenAircraft:
                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind
                                .GoldenAircraftModule, 0);
                            break;
                        case GameUnit.ModuleGoldenWingman:
                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind
                                .GoldenWingmanModule, 0);
                            break;
                        case GameUnit.ModuleGoldenDevice:
                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind
                                .GoldenDeviceModule, 0);
                            break;
                    }
                });
            }
            else if (data.kindOfEnum.Contains("Chest"))
            {
                itemReward.imgIcon.sprite = ResourceChapter.Instance.sprIconContainer[data.kindOfReward];
                // SetNativeSize resets the size before doubling, so the scale does not compound on
                // repeated setup; the icon ends at twice the sprite's native size.
                itemReward.imgIcon.SetNativeSize();
                itemReward.imgIcon.rectTransform.sizeDelta *= 2;
                var _btnClick = itemReward.imgIcon.GetComponent<Button>();
                _btnClick.onClick.RemoveAllListeners();
                _btnClick.onClick.AddListener(() =>
                {
                    UIPopupInfoMini.ForceOpen();
                    Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.Container, 0);
                });
            }
            else if (data.kindOfEnum.Contains("DeviceKind"))
            {
                itemReward.imgIcon.sprite = ResourceChapter.Instance.iconDeviceKinds[data.kindOfReward];
                itemReward.imgIcon.SetNativeSize();
                itemReward.imgIcon.rectTransform.sizeDelta *= 2;
                var _btnClick = itemReward.imgIcon.GetComponent<Button>();
                _btnClick.onClick.RemoveAllListeners();
                _btnClick.onClick.AddListener(() =>
                {
                    UIPopupInfoMini.ForceOpen();
                    // The kind is stored on the popup singleton before ShowPopupMini is called for
                    // it; the same order is used for wingman and aircraft kinds.
                    Singleton<UIPopupInfoMini>.Instance.deviceKind = (DeviceKind) data.kindOfReward;
                    Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(
                        UIPopupInfoMini.PopupMiniKind.DevicePlatinumTools, 0);
                });
            }
            else if (data.kindOfEnum.Contains("WingmanKind"))
            {
                itemReward.imgIcon.sprite = ResourceChapter.Instance.iconWingManKinds[data.kindOfReward];
                itemReward.imgIcon.SetNativeSize();
                itemReward.imgIcon.rectTransform.sizeDelta *= 2;
                var _btnClick = itemReward.imgIcon.GetComponent<Button>();
                _btnClick.onClick.RemoveAllListeners();
                _btnClick.onClick.AddListener(() =>
                {
                    UIPopupInfoMini.ForceOpen();
                    Singleton<UIPopupInfoMini>.Instance.wingmanKind = (WingmanKind) data.kindOfReward;
                    Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(
                        UIPopupInfoMini.PopupMiniKind.WingmanPlatinumTools, 0);
                });
            }
            else if (data.kindOfEnum.Contains("AircraftKind"))
            {
                itemReward.imgIcon.sprite = ResourceChapter.Instance.iconAircraftKinds[data.kindOfReward];
                itemReward.imgIcon.SetNativeSize();
                itemReward.imgIcon.rectTransform.sizeDelta *= 2;
                var _btnClick = itemReward.imgIcon.GetComponent<Button>();
                _btnClick.onClick.RemoveAllListeners();
                _btnClick.onClick.AddListener(() =>
                {
                    UIPopupInfoMini.ForceOpen();
                    Singleton<UIPopupInfoMini>.Instance.aircraftKind = (AircraftKind) data.kindOfReward;
                    Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(
                        UIPopupInfoMini.PopupMiniKind.AircraftPlatinumTools, 0);
                });
            }
        }

        // Each of these three reads needs GetPointEachDatum to hold at least twelve entries.
        maxProgress = new[]
        {
            XmasEventInfoWrapper.GetPointEachDatum()[3], XmasEventInfoWrapper.GetPointEachDatum()[7],
            XmasEventInfoWrapper.GetPointEachDatum()[11]
        };
        // Subscribes for later bell updates, then calls the handler once so the label, claimed
        // marks and sliders are right on first show; maxProgress must already be set.
        Singleton<XmasEventManager>.Instance.OnNumberOfBellChanged += OnBellChange;
        OnBellChange();

        // The same handler advances the claim sequence on every tap.
        btnClaimRReward.onClick.AddListener(OnClickReceivedReward);
    }

    public override void Open()
    {
        // base.Open runs first, then pending rewards are claimed and shown.
        base.Open();
        CheckReceivedReward();
    }

    /// <summary>
    /// Starts the claim sequence only when XmasEventManager reports claimable ids; an empty array
    /// leaves the popup untouched. State is reset here because a previous sequence leaves it at its
    /// final values.
    /// </summary>
    void CheckReceivedReward()
    {
        listIDReward = Singleton<XmasEventManager>.Instance.GetRewardIdCanGet();
        if (listIDReward.Length > 0)
        {
            currentIDReward = 0;
            countItem = 0;
            rewardChest = false;
            popupReceivedReward.gameObject.SetActive(true);
            this.runningReceivedReward = true;
            getNewRewardData = false;
            // Reapplies the blocks every frame while running, so anything that re-enables Esc-back
            // or menu scrolling in between is overridden until the sequence ends.
            Observable.EveryUpdate().Subscribe((_) =>
            {
                if (runningReceivedReward)
                {
                    ZUIManager.Instance.EscIsBack = false;
                    Singleton<UIMenuManager>.Instance.BlockScrollMenu(false);
                }
            }).AddTo(iDisReceivedReward);

            // Shows the first item immediately instead of waiting for a tap.
            OnClickReceivedReward();
        }
    }

    /// <summary>
    /// Each call shows one item or ends the sequence. Example: listIDReward = [2, 5] and
    /// ClaimReward(2) returns two items. The call from CheckReceivedReward claims 2 and shows item
    /// 0; the next tap shows item 1 and moves currentIDReward to 1; the next tap claims 5. Once
    /// currentIDReward reaches 2, no claim is made, itemRewardData stays null and the popup closes.
    /// </summary>
    private void OnClickReceivedReward()
    {
        // Checked before rewardChest is reset below, so the tap after a chest item opens the
        // container shop, and the sequence then continues in the same call.
        if (rewardChest)
        {
            ZUIManager.Instance.OpenPopup("Popup_UIPanelOpenShopContainer");
            var _componentReceive = ZUIManager.Instance.CurActivePopup.GetComponent<PopupReceiveRewardContainer>();
            _componentReceive.ForceOpenShop(0, this.maxItemChestOpen);
        }

        if (!getNewRewardData)
        {
            this.getNewRewardData = true;
            // Past the last id nothing is claimed, so itemRewardData stays null and the else
            // branch ends the sequence.
            if (currentIDReward < listIDReward.Length)
            {
                this.itemRewardData =
                    Singleton<XmasEventManager>.Instance.ClaimReward(listIDReward[currentIDReward]);
            }
        }

        rewardChest = false;
        if (this.itemRewardData != null)
        {
            // Config is looked up by the reward id, not by position, to decide how the item is
            // displayed.
            var dataReward = XmasEventInfoWrapper.GetXmasReward(listIDReward[currentIDReward]);
            // An empty claim result shows the configured reward and amount instead;
            // NextItemRewardOrNextIDReward then finds countItem 1 >= 0 items and moves straight to
            // the next id.
            if (itemRewardData.Count == 0)
            {
                if (dataReward.kindOfEnum.Contains("DeviceKind"))
                {
                    txtAmountRReward.SetText("{0}", dataReward.number);
                    iconRReward.sprite = ResourceChapter.Instance.iconDeviceKinds[dataReward.kindOfReward];
                    this.iconRReward.SetNativeSize();
                    // The result icon is three times native size, larger than the twice-native
                    // reward row.
                    this.iconRReward.rectTransform.sizeDelta *= 3;
                    this.iconGoldenModule.gameObject.SetActive(false);
                    this.iconLocalModule.gameObject.SetActive(false);
                }
                else if (dataReward.kindOfEnum.Contains("WingmanKind"))
                {
                    txtAmountRReward.SetText("{0}", dataReward.number);
                    iconRReward.sprite = ResourceChapter.Instance.iconWingManKinds[dataReward.kindOfReward];
                    this.iconRReward.SetNativeSize();
                    this.iconRReward.rectTransform.sizeDelta *= 3;
                    this.iconGoldenModule.gameObject.SetActive(false);
                    this.iconLocalModule.gameObject.SetActive(false);
                }
                else if (dataReward.kindOfEnum.Contains("AircraftKind"))
                {
                    txtAmountRReward.SetText("{0}", dataReward.number);
                    iconRReward.sprite = ResourceChapter.Instance.iconAircraftKinds[dataReward.kindOfReward];
                    this.iconRReward.SetNativeSize();
                    this.iconRReward.rectTransform.sizeDelta *= 3;
                    this.iconGoldenModule.gameObject.SetActive(false);
                    this.iconLocalModule.gameObject.SetActive(false);
                }

                NextItemRewardOrNextIDReward();
            }
            else if (countItem < itemRewardData.Count)
            {
                var data = itemRewardData[countItem];
                // Whether an item counts as a chest is decided by the config entry; the item's
                // kindOfModule picks the container sprite, and its amount becomes the shop open
                // count.
                if (dataReward.kindOfEnum.Contains("Chest"))
                {
                    rewardChest = true;
                    txtAmountRReward.SetText("{0}", data.amount);
                    maxItemChestOpen = data.amount;
                    this.iconRReward.sprite = ResourceChapter.Instance.sprIconContainer[data.kindOfModule];
                    this.iconRReward.SetNativeSize();
                    this.iconRReward.rectTransform.sizeDelta *= 4;
                    this.iconGoldenModule.gameObject.SetActive(false);
                    this.iconLocalModule.gameObject.SetActive(false);
                }
                else
                {
                    txtAmountRReward.SetText("{0}", data.amount);
                    // Regular modules show the kind icon with the local badge, and golden modules
                    // use a fixed golden sprite with the golden badge; any other GameUnit keeps
                    // the previous icon.
                    switch (data.kind)
                    {
                        case GameUnit.ModuleAircraft:
                            iconRReward.sprite = ResourceChapter.Instance.iconAircraftKinds[data.kindOfModule];
                            this.iconRReward.SetNativeSize();
                            this.iconRReward.rectTransform.sizeDelta *= 3;
                            this.iconGoldenModule.gameObject.SetActive(false);
                            this.iconLocalModule.gameObject.SetActive(true);
                            break;
                        case GameUnit.ModuleWingman:
                            iconRReward.sprite = ResourceChapter.Instance.iconWingManKinds[data.kindOfModule];
                            this.iconRReward.SetNativeSize();
                            this.iconRReward.rectTransform.sizeDelta *= 3;
                            this.iconGoldenModule.gameObject.SetActive(false);
                            this.iconLocalModule.gameObject.SetActive(true);
                            break;
                        case GameUnit.ModuleDevice:
                            iconRReward.sprite = ResourceChapter.Instance.iconDeviceKinds[data.kindOfModule];
                            this.iconRReward.SetNativeSize();
                            this.iconRReward.rectTransform.sizeDelta *= 3;
                            this.iconGoldenModule.gameObject.SetActive(false);
                            this.iconLocalModule.gameObject.SetActive(true);
                            break;
                        case GameUnit.ModuleGoldenAircraft:
                            iconRReward.sprite = ResourceChapter.Instance.sprIconGoldenAircraftModule;
                            this.iconRReward.SetNativeSize();
                            this.iconRReward.rectTransform.sizeDelta *= 3;
                            this.iconGoldenModule.gameObject.SetActive(true);
                            this.iconLocalModule.gameObject.SetActive(false);
                            break;
                        case GameUnit.ModuleGoldenWingman:
                            iconRReward.sprite = ResourceChapter.Instance.sprIconGoldenWingmanModule;
                            this.iconRReward.SetNativeSize();
                            this.iconRReward.rectTransform.sizeDelta *= 3;
                            this.iconGoldenModule.gameObject.SetActive(true);
                            this.iconLocalModule.gameObject.SetActive(false);
                            break;
                        case GameUnit.ModuleGoldenDevice:
                            iconRReward.sprite = ResourceChapter.Instance.sprIconGoldenDeviceModule;
                            this.iconRReward.SetNativeSize();
                            this.iconRReward.rectTransform.sizeDelta *= 3;
                            this.iconGoldenModule.gameObject.SetActive(true);
                            this.iconLocalModule.gameObject.SetActive(false);
                            break;
                    }
                }

                NextItemRewardOrNextIDReward();
            }
        }
        else
        {
            // The per-frame block is disposed before scrolling and Esc-back are restored;
            // otherwise it would disable them again on the next frame.
            iDisReceivedReward.Clear();
            popupReceivedReward.gameObject.SetActive(false);
            this.runningReceivedReward = false;
            if (!rewardChest)
            {
                Singleton<UIMenuManager>.Instance.BlockScrollMenu(true);
                ZUIManager.Instance.EscIsBack = true;
            }

            // Claimed marks are refreshed after claiming so the row matches the new state.
            ChangeStateItemPrize();
        }
    }

    /// <summary>
    /// Replays the item animation, then advances to the next item. Once every item of the current
    /// reward has been shown, it moves to the next reward id and clears itemRewardData, so the next
    /// tap claims again.
    /// </summary>
    private void NextItemRewardOrNextIDReward()
    {
        DOTween.Restart(tagAnimItemReward, true);
        countItem++;
        if (countItem >= itemRewardData.Count)
        {
            countItem = 0;
            currentIDReward++;
            getNewRewardData = false;
            itemRewardData = null;
        }
    }

    /// <summary>
    /// Start subscribed to the singleton's event; removing the handler here stops the singleton
    /// from calling OnBellChange on this destroyed popup.
    /// </summary>
    void OnDestroy()
    {
        Singleton<XmasEventManager>.Instance.OnNumberOfBellChanged -= OnBellChange;
    }

    /// <summary>
    /// Marks every slot up to and including the reported claimed index; a negative index marks
    /// none, and an index past the end marks all.
    /// </summary>
    void ChangeStateItemPrize()
    {
        int lengthRewards = itemRewards.Length;
        int idPosRewardDatumPointClaimed = Singleton<XmasEventManager>.Instance.GetRewardDatumPointClaimed();
        for (int i = 0; i < lengthRewards; i++)
        {
            itemRewards[i].iconClaimedReward.SetActive(i <= idPosRewardDatumPointClaimed);
        }
    }

    /// <summary>
    /// A full slider gets maxValueSlider + 1 = 8, and a partly filled one gets fraction * 7 + 1.5,
    /// so any nonzero progress starts at 1.5. Example: with maxProgress = [100, 250, 400] and 175
    /// bells, slider 0 is full, slider 1 is (175 - 100) / 150 * 7 + 1.5 = 5.0, and slider 2 is 0.
    /// </summary>
    void OnBellChange()
    {
        txtCurrentNumberBell.SetText("BELLS: {0}", Singleton<XmasEventManager>.Instance.NumberOfBell);
        ChangeStateItemPrize();
        var currentBell = Singleton<XmasEventManager>.Instance.NumberOfBell;
        var maxValueSlider = 7f;
        var autoSlideOneSliderFullProgress = 1.5f;
        // A later slider is computed only once the earlier ones are full. If two thresholds are
        // equal, the count takes the full branch, so the partial divisions never divide by zero
        // for a nonnegative bell count.
        if (currentBell >= maxProgress[0])
        {
            sliderProgressEvents[0].value = maxValueSlider + 1;
            if (currentBell >= maxProgress[1])
            {
                sliderProgressEvents[1].value = maxValueSlider + 1;
                if (currentBell >= maxProgress[2])
                {
                    sliderProgressEvents[2].value = maxValueSlider + 1;
                }
                else
                {
                    sliderProgressEvents[2].value = (currentBell - maxProgress[1]) /
                                                    (float) (maxProgress[2] - maxProgress[1]) * maxValueSlider +
                                                    autoSlideOneSliderFullProgress;
                }
            }
            else
            {
                sliderProgressEvents[1].value = (currentBell - maxProgress[0]) /
                                                (float) (maxProgress[1] - maxProgress[0]) * maxValueSlider +
                                                autoSlideOneSliderFullProgress;
                sliderProgressEvents[2].value = 0;
            }
        }
        else
        {
            // Zero bells leaves the first slider empty instead of showing the 1.5 offset.
            if (currentBell != 0)
            {
                sliderProgressEvents[0].value = currentBell / (float) maxProgress[0] * maxValueSlider +
                                                autoSlideOneSliderFullProgress;
            }
            else
            {
                sliderProgressEvents[0].value = 0;
            }

            sliderProgressEvents[1].value = 0;
            sliderProgressEvents[2].value = 0;
        }

        if (sliderProgressEvents[1].value != 1)
        {
            rectIconBells[1].gameObject.SetActive(true);
        }
        else
        {
            rectIconBells[1].gameObject.SetActive(false);
        }

        if (sliderProgressEvents[2].value != 1)
        {
            rectIconBells[2].gameObject.SetActive(true);
        }
        else
        {
            rectIconBells[2].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Inspector-filled references for one reward slot in the row.
    /// </summary>
    [Serializable]
    public class ItemReward
    {
        public TextMeshProUGUI txtProgressTarget;
        public Image imgIcon;
        public TextMeshProUGUI txtAmountReward;
        public GameObject iconClaimedReward;
    }
}
