/*
 * Builds and runs the quest page. Start sets up the ads and daily gift rows and clones one row per
 * QuestHandler quest under contentItemQuest. It then sets the tab red dot from the entries those
 * rows added to conditionApplyRedDotNotify and clears that list. flagClaimQuest is a busy flag
 * shared with the rows: while it is false, a blocking image covers the list and the menu scroll is
 * told. Quest sort and reset events re-run InitData on every row through RefreshItemQuest, and
 * OpenWatchAdsQuest plays the rewarded video that pays 4 gems and sets the ads clock.
 */
using DG.Tweening;
using MoreMountains.Tools;
using System;
using System.Collections.Generic;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Events;

public class UIQuestManager : MonoBehaviour
{
    public GameObject imgBlockScroll;

    [Header("Clock Reset Quest")]
    public ClockCountToNextDay clockTimerQuest;

    [Header("Type Quest : Ads Quest")]
    public TextMeshProUGUI txtGemWatchAds;
    public TextMeshProUGUI txtWatchingVideoCounter;
    public ClockWatchAds clockAdsQuest;
    public ItemQuest itemAdsQuest;
    public WatchVideoInQuestController watchVideoQuestController;

    [Header("Type Quest : Daily Gift Quest")]
    public DailyGiftHandler dailyGiftHandler;
    public ItemQuest itemDailyGiftQuest;

    [Header("Type Quest : Info Quest")]
    public ItemQuest itemQuestClone;
    public RectTransform contentItemQuest;

    /// <summary>
    /// Live info rows in display order. A claimed row is removed, so a row's position here becomes
    /// its quest index on the next refresh.
    /// </summary>
    public List<ItemQuest> itemQuests = new List<ItemQuest>();

    [Header("Resources")]
    public Color colorTextCondPending;
    public Color colorTextCondClaim;
    public Sprite sprConditionPending;
    public Sprite sprConditionClaim;
    public Color colorTextBtnClaim;
    public Color colorTextBtnNotClaim;
    public Sprite sprButtonClaim;
    public Sprite sprButtonNotClaim;
    public Sprite sprButtonAdsClaim;
    public Sprite sorButtonDailyGiftClaim;
    public Sprite sprIconQuestComplete;
    public Sprite sprIconQuestNotComplete;

    [HideInInspector]
    public List<bool> conditionApplyRedDotNotify = new List<bool>();

    [HideInInspector]
    public int countItemQuest = 0;

    [HideInInspector]
    public bool flagClaimQuest = true;
    void Start()
    {
        flagClaimQuest = true;

        // Negative indices keep these two rows apart from real quest indices.
        itemAdsQuest.InitData(-1);
        itemDailyGiftQuest.InitData(-2);

        // The 4 in this text must match AddGem(4) in OpenWatchAdsQuest.
        string strWatchVideoAdsToClaimGem = string.Format("Watch video ads to claim {0} <sprite=3> ", 4);

        txtGemWatchAds.SetText(strWatchVideoAdsToClaimGem);

        for (int i = 0, count = Singleton<QuestHandler>.Instance.lstQuest.Count; i < count; i++)
        {
            ItemQuest itemQuest = Instantiate(itemQuestClone);
            itemQuest.transform.SetParent(contentItemQuest);
            itemQuest.transform.localScale = Vector3.one;
            itemQuest.gameObject.SetActive(true);
            itemQuest.name = "Item Quest " + i;
            itemQuest.InitData(i);
            itemQuests.Add(itemQuest);
        }

        countItemQuest = itemQuests.Count;

        // The flag is compared every frame. A change to false shows imgBlockScroll and a change to
        // true hides it, and BlockScrollMenu receives the flag's value.
        this.ObserveEveryValueChanged(x => x.flagClaimQuest).Subscribe(isIdle =>
        {
            if (isIdle)
            {
                imgBlockScroll.SetActive(false);
                Singleton<UIMenuManager>.Instance.BlockScrollMenu(true);
            }
            else
            {
                imgBlockScroll.SetActive(true);
                Singleton<UIMenuManager>.Instance.BlockScrollMenu(false);
            }
        })
            .AddTo(this);

        itemAdsQuest.UpdatePositionItemQuest();

        QuestHandler.OnSortQuest += OnSoftQuest;
        Singleton<QuestHandler>.Instance.OnResetQuest += OnResetQuest;

        // Must run after the rows are created, since their InitData calls fill the list that is
        // checked here.
        if (conditionApplyRedDotNotify.Count > 0)
        {
            Singleton<NavigationTabMenu>.Instance.redDots[1].SetActive(true);
        }
        else
        {
            Singleton<NavigationTabMenu>.Instance.redDots[1].SetActive(false);
        }

        conditionApplyRedDotNotify.Clear();

        // For example, with 5 quest rows the ads row moves to sibling index 7.
        if (watchVideoQuestController.CanWatchVideo() == false)
        {
            itemAdsQuest.transform.SetSiblingIndex(countItemQuest + 2);
        }

        if (dailyGiftHandler.IsCanClaim() == false)
        {
            itemDailyGiftQuest.transform.SetSiblingIndex(countItemQuest + 2);
        }
    }

    void OnResetQuest()
    {
        // A reset also restarts the countdown shown for the next quest reset.
        OnSoftQuest();
        clockTimerQuest.ResetTime();
    }

    private void OnDestroy()
    {
        QuestHandler.OnSortQuest -= OnSoftQuest;
        Singleton<QuestHandler>.Instance.OnResetQuest -= OnResetQuest;
    }

    private void OnSoftQuest()
    {
        // Skips the refresh while the Quest page is the snapped one, so the visible rows are not
        // rebuilt while they are shown.
        if (Singleton<UIMenuManager>.Instance.scrollSnap.actualIndex != (int)TypeContentUIMenu.Quest)
        {
            RefreshItemQuest();
        }
    }

    public void RefreshItemQuest()
    {
        // Re-reads the count because a claim may have just removed a row.
        countItemQuest = itemQuests.Count;

        for (int i = 0; i < countItemQuest; i++)
        {
            itemQuests[i].InitData(i);
        }

        if (conditionApplyRedDotNotify.Count > 0)
        {
            Singleton<NavigationTabMenu>.Instance.redDots[1].SetActive(true);
        }
        else
        {
            Singleton<NavigationTabMenu>.Instance.redDots[1].SetActive(false);
        }

        conditionApplyRedDotNotify.Clear();
    }

    public void OpenWatchAdsQuest()
    {
        Debug.Log("Open Watch Ads");
        // Locks flagClaimQuest for 0.8 s so repeated taps start only one ad. The flag is restored
        // before the ad is shown.
        if (flagClaimQuest == true)
        {
            flagClaimQuest = false;

            DOVirtual.DelayedCall(0.8f, () =>
            {
                flagClaimQuest = true;

                // Show Ironsource Ads
                Singleton<IronSourceManager>.Instance.ShowRewardedAds(() =>
                {
                    Singleton<GameUnitWrapper>.Instance.AddGem(4);
                    Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGem, itemAdsQuest.transform.position);

                    watchVideoQuestController.WatchedVideos();
                    string txtVideoWatchCounter = $"Left: {watchVideoQuestController.GetTimeLeft()}";
                    txtWatchingVideoCounter.SetText(txtVideoWatchCounter);

                    // If more videos remain, the clock interval starts now. Otherwise it runs to
                    // the next midnight (at 15:20 the target is 00:00 of the next day), and the
                    // ads row is moved to a later sibling position.
                    if (watchVideoQuestController.CanWatchVideo())
                    {
                        clockAdsQuest.SetTimeInterval(DateTime1945.Now);
                        clockAdsQuest.WatchAdsComplete();
                    }
                    else
                    {
                        DateTime tomorrowDate = DateTime1945.Now.AddDays(1);
                        DateTime nextMidnight = new DateTime(tomorrowDate.Year, tomorrowDate.Month, tomorrowDate.Day, 0, 0, 0);
                        clockAdsQuest.SetTimeInterval(nextMidnight);
                        clockAdsQuest.WatchAdsComplete();

                        itemAdsQuest.transform.SetSiblingIndex(countItemQuest + 2);
                    }
                });
            });

        }
    }

    public void OpenUIDailyGift()
    {
        Debug.Log("Open Daily Gift");
        ZUIManager.Instance.OpenPopup("UI-DailyGift");
    }
}
