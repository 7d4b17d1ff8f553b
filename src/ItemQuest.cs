/*
 * Drives one row of the quest list in one of three modes. For a regular quest, InitData reads the
 * quest entry at its index from QuestHandler. It then paints the condition badge, the action
 * button and up to four reward slots, and wires taps to claim the quest, jump to the Home page or
 * open a reward info popup. A claim slides the row out and moves the rows after it up, then hides
 * the row, removes it from the manager's itemQuests and asks the manager to re-run InitData on
 * every remaining row. The ads row labels and enables its button from video availability and a
 * per-frame clock check, the daily gift row only opens a popup, and uiQuestManager.flagClaimQuest
 * acts as a busy flag shared by all rows.
 */
using DG.Tweening;
using MoreMountains.Tools;
using System;
using System.Collections.Generic;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ItemQuest : MonoBehaviour
{
    private const string str_Watch_Action = "Watch Ads";
    private const string str_Claim_Action = "Claim";
    private const string str_Not_Claim_Action = "Go";
    private const string str_Complete_Condition = "Complete";
    /// <summary>
    /// Progress label pattern: 3 done out of a target of 10 shows as 3/10.
    /// </summary>
    private const string str_Format_Condition = "{0}/{1}";

    /// <summary>
    /// Number of reward slots per row. iconRewards, iconModule and txtValueRewards need at least
    /// this many entries, and rewards past the fourth are not shown.
    /// </summary>
    private const int MAX_ICON_NUMBER = 4;

    [Header("Manager Item")]
    public bool questClaimed = false;

    public enum TypeQuest
    {
        InfoQuest,
        AdsQuest,
        DailyGiftQuest
    }

    /// <summary>
    /// Set per row; selects the branch InitData runs and whether the row listens for video
    /// availability.
    /// </summary>
    public TypeQuest typeQuest;

    public UIQuestManager uiQuestManager;

    [Header("Action Quest")]

    public Button btnAction;

    public GameObject fxBtnAction;

    public Image iconAction;

    public TextMeshProUGUI txtDesAction;

    public Image iconQuest;

    [Header("Info Quest")]
    public RectTransform objInfoQuest;

    /// <summary>
    /// Position of this row's quest in QuestHandler.lstQuest, reassigned by every InitData call.
    /// The ads and daily gift rows get -1 and -2, so they never count as coming after a claimed
    /// quest.
    /// </summary>
    public int indexInfoQuest;

    public TextMeshProUGUI txtNameQuest;

    public TextMeshProUGUI txtDescriptionQuest;

    public Image imageBorderCondition;

    public TextMeshProUGUI txtConditionQuest;

    public Image[] iconRewards;

    public GameObject[] iconModule;

    public TextMeshProUGUI[] txtValueRewards;

    /// <summary>
    /// Units per second for rows moving up after a claim, because that tween is speed based rather
    /// than timed.
    /// </summary>
    public float speedAnimationGoTop = 300;

    /// <summary>
    /// Tells the per-frame loop in UpdatePositionItemQuest to write the Watch Ads label again the
    /// next time the clock allows a reward. It is set whenever the button is disabled or its label
    /// is replaced.
    /// </summary>
    private bool watchLabelDue = true;

    private void Start()
    {
        // Only the ads row subscribes. OnDestroy removes the handler under the same check, so
        // typeQuest must not change in between.
        if (typeQuest == TypeQuest.AdsQuest)
        {
            Singleton<IronSourceManager>.Instance.OnVideoAvailableChanged += OnVideoAvailableChanged;
        }
    }

    private void OnDestroy()
    {
        if (typeQuest == TypeQuest.AdsQuest)
        {
            Singleton<IronSourceManager>.Instance.OnVideoAvailableChanged -= OnVideoAvailableChanged;
        }
    }

    /// <summary>
    /// Acts only on a change of state. When videos go away, an enabled button is disabled and gets
    /// a waiting label; when they return, a disabled button is enabled and gets the Watch Ads
    /// label. Both paths set watchLabelDue, so the per-frame loop may rewrite the label and the
    /// interactable state on a later frame.
    /// </summary>
    private void OnVideoAvailableChanged(bool avail)
    {
        if (!avail)
        {
            if (btnAction.interactable == true)
            {
                txtDesAction.SetText("Waiting for video");
                watchLabelDue = true;
                btnAction.interactable = false;
            }
        }
        else
        {
            if (btnAction.interactable == false)
            {
                txtDesAction.SetText(str_Watch_Action);
                watchLabelDue = true;
                btnAction.interactable = true;
            }
        }
    }

    [Header("Info Quest WatchAds")]
    public RectTransform objInfoQuestWatchAds;

    [Header("Info Quest Daily Gift")]
    public RectTransform objInfoQuestDailyGift;

    /// <summary>
    /// Rebinds the row to itemIndex. It runs once at creation and again from RefreshItemQuest, so
    /// each button drops its old listeners before new ones are added; without that, a tap would
    /// also run handlers for a quest the row no longer shows.
    /// </summary>
    public void InitData(int itemIndex)
    {
        indexInfoQuest = itemIndex;

        switch (typeQuest)
        {
            case TypeQuest.InfoQuest:

                // Captured by the claim closure below, so a later claim acts on the quest read
                // during this call.
                QuestInfo questInfo = Singleton<QuestHandler>.Instance.lstQuest[itemIndex];

                // Snaps the panel back to x 0 with zero duration, undoing the slide to 1080 that a
                // claim leaves on a reused row.
                objInfoQuest.DOAnchorPosX(0, 0);

                txtNameQuest.SetText(questInfo.Name);
                txtDescriptionQuest.SetText(questInfo.Description);

                btnAction.onClick.RemoveAllListeners();

                if (questInfo.IsCompleteQuest() == true)
                {
                    iconQuest.SetNativeSize();

                    imageBorderCondition.sprite = uiQuestManager.sprConditionClaim;
                    txtConditionQuest.SetText(str_Complete_Condition);
                    txtConditionQuest.color = uiQuestManager.colorTextCondClaim;

                    txtDesAction.SetText(str_Claim_Action);
                    txtDesAction.color = uiQuestManager.colorTextBtnClaim;
                    iconAction.sprite = uiQuestManager.sprButtonClaim;
                    iconAction.SetNativeSize();

                    btnAction.onClick.AddListener(() =>
                    {
                        ClaimInfoQuest(questInfo, itemIndex);
                    });

                    // Each complete quest adds one entry. The manager only checks whether the list
                    // is non-empty to show the red dot, then clears it.
                    uiQuestManager.conditionApplyRedDotNotify.Add(true);
                }
                else
                {
                    iconQuest.SetNativeSize();

                    imageBorderCondition.sprite = uiQuestManager.sprConditionPending;
                    txtConditionQuest.SetText(str_Format_Condition, questInfo.AmountMission, questInfo.TargetAmountMission);
                    txtConditionQuest.color = uiQuestManager.colorTextCondPending;

                    txtDesAction.SetText(str_Not_Claim_Action);
                    txtDesAction.color = uiQuestManager.colorTextBtnNotClaim;
                    iconAction.sprite = uiQuestManager.sprButtonNotClaim;
                    iconAction.SetNativeSize();

                    btnAction.onClick.AddListener(() =>
                    {
                        // The Go button of an unfinished quest only snaps the menu to the Home
                        // page.
                        Singleton<UIMenuManager>.Instance.scrollSnap.SnapToIndex((int)TypeContentUIMenu.Home);
                    });
                }

                // Shows one slot per reward and hides the rest by deactivating each icon's parent.
                // For example, with 2 rewards slots 0 and 1 are shown and slots 2 and 3 are
                // hidden.
                int maxReward = Singleton<QuestHandler>.Instance.lstQuest[itemIndex].GetListReward().Count;
                for (int i = 0; i < MAX_ICON_NUMBER; i++)
                {
                    if (i < maxReward)
                    {
                        iconRewards[i].transform.parent.gameObject.SetActive(true);

                        // Each reward icon carries its own Button. It is cleared on every call so
                        // that its tap matches the reward now in that slot.
                        Button btnItemReward = iconRewards[i].GetComponent<Button>();
                        btnItemReward.onClick.RemoveAllListeners();

                        int amount;
                        GameUnit rewardItem = Singleton<QuestHandler>.Instance.lstQuest[itemIndex].GetListReward()[i].Item1;
                        // Item1 picks the reward kind. Item2 is read as a plain amount for Energy,
                        // Money, Gem and HonorPoint, and as a kind and count pair for modules and
                        // boosts, where the kind also indexes the icon arrays.
                        switch (rewardItem)
                        {
                            // Energy gets no tap handler, so after the clear above, tapping its
                            // icon does nothing.
                            case GameUnit.Energy:
                                amount = (int)Singleton<QuestHandler>.Instance.lstQuest[itemIndex].GetListReward()[i].Item2;

                                iconModule[i].SetActive(false);
                                iconRewards[i].sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconEnergy;
                                iconRewards[i].SetNativeSize();
                                txtValueRewards[i].SetText("{0}", amount);
                                break;

                            case GameUnit.Money:
                                amount = (int)Singleton<QuestHandler>.Instance.lstQuest[itemIndex].GetListReward()[i].Item2;

                                iconModule[i].SetActive(false);
                                iconRewards[i].sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconMoney;
                                iconRewards[i].SetNativeSize();
                                txtValueRewards[i].SetText("{0}", amount);

                                btnItemReward.onClick.AddListener(() =>
                                {
                                    UIPopupInfoMini.ForceOpen();
                                    Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.Money, 0);
                                });

                                break;

                            case GameUnit.Gem:
                                amount = (int)Singleton<QuestHandler>.Instance.lstQuest[itemIndex].GetListReward()[i].Item2;

                                iconModule[i].SetActive(false);
                                iconRewards[i].sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconGem;
                                iconRewards[i].SetNativeSize();
                                txtValueRewards[i].SetText("{0}", amount);

                                btnItemReward.onClick.AddListener(() =>
                                {
                                    UIPopupInfoMini.ForceOpen();
                                    Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.Gems, 0);
                                });

                                break;

                            case GameUnit.HonorPoint:
                                amount = (int)Singleton<QuestHandler>.Instance.lstQuest[itemIndex].GetListReward()[i].Item2;

                                iconModule[i].SetActive(false);
                                iconRewards[i].sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconHonorPoint;
                                iconRewards[i].SetNativeSize();
                                txtValueRewards[i].SetText("{0}", amount);

                                btnItemReward.onClick.AddListener(() =>
                                {
                                    UIPopupInfoMini.ForceOpen();
                                    Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.HonorPoint, 0);
                                });

                                break;

                            case GameUnit.ModuleAircraft:
                                KeyValuePair<AircraftKind, int> rewardAircaft = (KeyValuePair<AircraftKind, int>)Singleton<QuestHandler>.Instance.lstQuest[itemIndex].GetListReward()[i].Item2;

                                // Module rewards show the module frame and draw the icon at 1.4
                                // times its native size; for example, 100x80 becomes 140x112.
                                iconModule[i].SetActive(true);
                                iconRewards[i].sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconAircraftKinds[(int)rewardAircaft.Key];
                                iconRewards[i].SetNativeSize();
                                iconRewards[i].rectTransform.sizeDelta *= 1.4f;
                                amount = rewardAircaft.Value;
                                txtValueRewards[i].SetText("{0}", amount);

                                btnItemReward.onClick.AddListener(() =>
                                {
                                    UIPopupInfoMini.ForceOpen();
                                    // The popup only receives a popup kind, so the module kind has
                                    // to be set on it before ShowPopupMini runs.
                                    Singleton<UIPopupInfoMini>.Instance.aircraftKind = rewardAircaft.Key;
                                    Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.XAircraftModule, 0);
                                });

                                break;

                            case GameUnit.ModuleWingman:
                                KeyValuePair<WingmanKind, int> rewardWingMan = (KeyValuePair<WingmanKind, int>)Singleton<QuestHandler>.Instance.lstQuest[itemIndex].GetListReward()[i].Item2;
                                iconModule[i].SetActive(true);
                                iconRewards[i].sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconWingManKinds[(int)rewardWingMan.Key];
                                iconRewards[i].SetNativeSize();
                                iconRewards[i].rectTransform.sizeDelta *= 1.4f;
                                amount = rewardWingMan.Value;
                                txtValueRewards[i].SetText("{0}", amount);

                                btnItemReward.onClick.AddListener(() =>
                                {
                                    UIPopupInfoMini.ForceOpen();
                                    Singleton<UIPopupInfoMini>.Instance.wingmanKind = rewardWingMan.Key;
                                    Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.XWingmanModule, 0);
                                });

                                break;

                            case GameUnit.ModuleDevice:
                                KeyValuePair<DeviceKind, int> rewardDevice = (KeyValuePair<DeviceKind, int>)Singleton<QuestHandler>.Instance.lstQuest[itemIndex].GetListReward()[i].Item2;
                                iconModule[i].SetActive(true);
                                iconRewards[i].sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconDeviceKinds[(int)rewardDevice.Key];
                                iconRewards[i].SetNativeSize();
                                iconRewards[i].rectTransform.sizeDelta *= 1.4f;
                                amount = rewardDevice.Value;
                                txtValueRewards[i].SetText("{0}", amount);

                                btnItemReward.onClick.AddListener(() =>
                                {
                                    UIPopupInfoMini.ForceOpen();
                                    Singleton<UIPopupInfoMini>.Instance.deviceKind = rewardDevice.Key;
                                    Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.XDeviceModule, 0);
                                });

                                break;

                            case GameUnit.Boost:
                                KeyValuePair<BoosterKind, int> rewardBoost = (KeyValuePair<BoosterKind, int>)Singleton<QuestHandler>.Instance.lstQuest[itemIndex].GetListReward()[i].Item2;
                                // Boosts keep the native icon size and do not show the module
                                // frame.
                                iconModule[i].SetActive(false);
                                iconRewards[i].sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconBoostKinds[(int)rewardBoost.Key];
                                iconRewards[i].SetNativeSize();
                                amount = rewardBoost.Value;
                                txtValueRewards[i].SetText("{0}", amount);

                                btnItemReward.onClick.AddListener(() =>
                                {
                                    UIPopupInfoMini.ForceOpen();
                                    // ForceOpen runs first for any booster, and each of the four
                                    // listed kinds maps to its own popup kind.
                                    switch (rewardBoost.Key)
                                    {
                                        case BoosterKind.RefinedAmmo:
                                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RefinedAmmo, 0);
                                            break;
                                        case BoosterKind.RefinedGun:
                                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RefinedGun, 0);
                                            break;
                                        case BoosterKind.SystemOverclocking:
                                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.SystemOverClocking, 0);
                                            break;
                                        case BoosterKind.BackUpFuel:
                                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.BackUpFuel, 0);
                                            break;
                                    }
                                });

                                break;
                        }
                    }
                    else
                    {
                        iconRewards[i].transform.parent.gameObject.SetActive(false);
                    }
                }
                break;

            case TypeQuest.AdsQuest:

                // The ads row tap only hands off to the manager, which owns the busy flag and the
                // ad flow.
                btnAction.onClick.RemoveAllListeners();
                btnAction.onClick.AddListener(() =>
                {
                    uiQuestManager.OpenWatchAdsQuest();
                });

                break;

            case TypeQuest.DailyGiftQuest:

                btnAction.onClick.RemoveAllListeners();
                btnAction.onClick.AddListener(() =>
                {
                    uiQuestManager.OpenUIDailyGift();
                });

                break;
        }
    }

    /// <summary>
    /// Runs only while the manager's flagClaimQuest is true and clears it at once. Taps on any row
    /// during the sequence are ignored until the final delayed call sets the flag back.
    /// </summary>
    private void ClaimInfoQuest(QuestInfo questInfo, int index)
    {
        if (uiQuestManager.flagClaimQuest == true)
        {
            uiQuestManager.flagClaimQuest = false;

            // Collects target heights: first this row's y, then the y of each later row in list
            // order. RefreshItemQuest assigns indexInfoQuest by list position, so those rows come
            // in ascending order and each one can take the previous row's slot.
            List<float> posY = new List<float>();

            posY.Add(this.GetComponent<RectTransform>().anchoredPosition3D.y);

            for (int i = 0; i < uiQuestManager.countItemQuest; i++)
            {
                ItemQuest itemQuest = uiQuestManager.itemQuests[i];

                if (itemQuest.indexInfoQuest > index)
                {
                    posY.Add(itemQuest.GetComponent<RectTransform>().anchoredPosition3D.y);
                }
            }

            // Reward icons fly out from this row's screen position, one effect per currency the
            // quest pays.
            if (questInfo.GemReward > 0)
            {
                Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGem, this.transform.position);
            }

            if (questInfo.MoneyReward > 0)
            {
                Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGold, this.transform.position);
            }

            // While the event is open, a claim also grants bells, with the count looked up for the
            // key Quest.
            if (!Singleton<XmasEventManager>.Instance.IsEventClosed())
            {
                Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemBell, this.transform.position);
                Singleton<XmasEventManager>.Instance.PlusBell(XmasEventInfoWrapper.GetNumberOfBellWhenCompleteMission("Quest"), false);
            }

            // Shared with the closure below and counts the rows moved, so each takes the next
            // saved height. Claiming index 2 of 5 sends row 3 to row 2's old y and row 4 to row
            // 3's old y.
            int slotIndex = 0;

            // After a 1 s pause the panel slides to x 1080 over 0.3 s. Only after that do later
            // rows move up and QuestHandler records the claim.
            objInfoQuest.DOAnchorPos3DX(1080, 0.3f).SetDelay(1f).OnComplete(() =>
            {
                for (int i = 0; i < uiQuestManager.countItemQuest; i++)
                {
                    ItemQuest itemQuest = uiQuestManager.itemQuests[i];

                    if (itemQuest.indexInfoQuest > index)
                    {
                        itemQuest.GetComponent<RectTransform>().DOAnchorPosY(posY[slotIndex], speedAnimationGoTop).SetSpeedBased(true);
                        slotIndex++;
                    }
                }

                Singleton<QuestHandler>.Instance.Claim(index);

                // 0.8 s later the row is hidden and dropped from itemQuests. flagClaimQuest is
                // then restored, and RefreshItemQuest re-indexes the remaining rows from 0.
                DOVirtual.DelayedCall(0.8f, () =>
                {
                    questClaimed = true;

                    this.gameObject.SetActive(false);

                    uiQuestManager.itemQuests.Remove(this);

                    uiQuestManager.flagClaimQuest = true;

                    uiQuestManager.RefreshItemQuest();
                });
            });
        }
    }

    /// <summary>
    /// Only affects the ads row. It subscribes a per-frame check that AddTo ties to this object's
    /// lifetime, and each call adds another subscription.
    /// </summary>
    public void UpdatePositionItemQuest()
    {
        if (typeQuest == TypeQuest.AdsQuest)
        {
            Observable.EveryUpdate().Subscribe(_ =>
            {
                // When a reward is available, the label and button are set once and watchLabelDue
                // is cleared, so later frames leave them alone.
                if (uiQuestManager.clockAdsQuest.CanGetRewardNow() == true)
                {
                    if (watchLabelDue == true)
                    {
                        txtDesAction.SetText(str_Watch_Action);

                        if (btnAction.interactable == false)
                        {
                            btnAction.interactable = true;
                        }

                        watchLabelDue = false;
                    }
                }
                else
                {
                    // Otherwise the label counts down every frame; for example, 1 h 5 min 9 s
                    // shows 01:05:09. Only the Hours, Minutes and Seconds parts are used.
                    TimeSpan nextDayTimer = uiQuestManager.clockAdsQuest.TimeUntilReward;
                    txtDesAction.SetText(string.Format("{0:00}:{1:00}:{2:00}", nextDayTimer.Hours, nextDayTimer.Minutes, nextDayTimer.Seconds));

                    // Disabling the button arms watchLabelDue, so the Watch Ads label comes back
                    // once the clock allows a reward.
                    if (btnAction.interactable == true)
                    {
                        watchLabelDue = true;
                        btnAction.interactable = false;
                    }
                }
            })
                .AddTo(this);
        }
    }
}
