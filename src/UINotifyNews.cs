/*
 * Opens the day's notification popups: Christmas event, leaderboard, premium subscription gems,
 * starter pack offer and supply arrival. Each Show method checks its own condition and opens its
 * popup through ZUIManager. It then finds the popup's texts and buttons by child name or child
 * index and rebinds their click handlers. The offer and supply popups depend on two public flags
 * that this class only reads. The Christmas popup is limited by a static flag. The supply popup
 * runs a countdown coroutine that closes it unless a rewarded ad finishes first. In that case the
 * ad callback stops the countdown.
 */
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UINotifyNews : MonoBehaviour
{
    public Popup panelChristmasEvent;
    public Popup panelPremiumPack;
    public Popup popupNotifyOfferStarterPack;
    public Popup popupNotifySupplyArrived;
    [HideInInspector] public bool isCanShowOfferStarterPack;
    [HideInInspector] public bool isCanShowSupplyArrived;
    public Popup popupNotifyLeaderboard;

    /// <summary>
    /// Static, so it is shared by all instances. Once cleared it stays false for the life of the
    /// process, because no code here sets it back.
    /// </summary>
    private static bool isCanShowChristmasEvent = true;

    /// <summary>
    /// The calls run in this fixed order, so the popups are opened in this sequence.
    /// </summary>
    public void SetupNotifyNewsToDay()
    {
        ShowNotifyChristmasEvent();
        ShowNotifyLeaderboard();
        ShowNotifyPremiumPack();
        ShowNotifyOfferStarterPack();
        ShowNotifySupplyArrived();
    }

    public void ShowNotifyChristmasEvent()
    {
        if (isCanShowChristmasEvent)
        {
            if (!Singleton<XmasEventManager>.Instance.IsEventClosed())
            {
                // The flag is cleared before opening, so later calls skip the popup. The listener
                // is added without clearing, and this flag keeps that to one addition per process.
                isCanShowChristmasEvent = false;

                ZUIManager.Instance.OpenPopup(panelChristmasEvent);
                panelChristmasEvent.transform.FindInChildren("btnOpenEvent").GetComponent<Button>().onClick.AddListener(
                    () =>
                    {
                        ClosePopup();
                        // The event button closes through Back and then snaps the menu scroll to
                        // the Event content index.
                        Singleton<UIMenuManager>.Instance.scrollSnap.SnapToIndex((int) TypeContentUIMenu.Event);
                    });
            }
        }
    }

    public void ShowNotifyPremiumPack()
    {
        var premiumStatusData = SubscriptionOfferWrapper.GetSubscriptionOfferInfo("PremiumStatusSubscription");
        // A null lookup for this subscription key shows nothing. So does a subscription whose gems
        // can't be claimed now.
        if (premiumStatusData != null)
        {
            if (premiumStatusData.IsCanClaimGem())
            {
                ZUIManager.Instance.OpenPopup(panelPremiumPack);

                var groupReward = panelPremiumPack.transform.FindInChildren("GroupReward");
                // Box 0 shows the daily gem amount. Boxes 1 and 2 show the first two boost kinds
                // from PlusAdvancedTechPerDay, each with amount 1. That array needs at least two
                // entries.
                var rewardBox1 = groupReward.FindInChildren("Box (0)");
                var rewardBox2 = groupReward.FindInChildren("Box (1)");
                var rewardBox3 = groupReward.FindInChildren("Box (2)");

                var nameIcon = "icon";
                var nameIconAmount = "txtAmount";

                var iconBoosts = premiumStatusData.PlusAdvancedTechPerDay();

                var imageIcon1 = rewardBox1.FindInChildren(nameIcon).GetComponent<Image>();
                imageIcon1.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconGem;
                imageIcon1.SetNativeSize();
                // The icon is sized to its sprite and then scaled by 1.5, so a 40×40 sprite
                // becomes 60×60.
                imageIcon1.rectTransform.sizeDelta *= 1.5f;
                rewardBox1.FindInChildren(nameIconAmount).GetComponent<TextMeshProUGUI>()
                    .SetText("{0}", premiumStatusData.PlusGemPerDay());

                var imageIcon2 = rewardBox2.FindInChildren(nameIcon).GetComponent<Image>();
                imageIcon2.sprite =
                    PersistentHumbleSingleton<ResourceChapter>.Instance.iconBoostKinds[(int) iconBoosts[0]];
                imageIcon2.SetNativeSize();
                imageIcon2.rectTransform.sizeDelta *= 1.5f;
                rewardBox2.FindInChildren(nameIconAmount).GetComponent<TextMeshProUGUI>().SetText("1");

                var imageIcon3 = rewardBox3.FindInChildren(nameIcon).GetComponent<Image>();
                imageIcon3.sprite =
                    PersistentHumbleSingleton<ResourceChapter>.Instance.iconBoostKinds[(int) iconBoosts[1]];
                imageIcon3.SetNativeSize();
                imageIcon3.rectTransform.sizeDelta *= 1.5f;
                rewardBox3.FindInChildren(nameIconAmount).GetComponent<TextMeshProUGUI>().SetText("1");

                panelPremiumPack.GetComponent<Animator>().Play("PanelPremiumOpen");
            }
        }
    }

    public void ShowNotifyOfferStarterPack()
    {
        if (isCanShowOfferStarterPack)
        {
            ZUIManager.Instance.OpenPopup(popupNotifyOfferStarterPack);
            var btnOpenOfferShop = popupNotifyOfferStarterPack.transform.FindInChildren("btnOpenOfferShop")
                .GetComponent<Button>();
            // Clearing before adding keeps repeated calls from stacking handlers on the same
            // button.
            btnOpenOfferShop.onClick.RemoveAllListeners();
            btnOpenOfferShop.onClick.AddListener(() =>
            {
                ZUIManager.Instance.ClosePopup(popupNotifyOfferStarterPack);
                Singleton<UIMenuManager>.Instance.uiShop.GetComponent<PanelShop>().cacheFunctionShowPopupOffer[0]();
            });
        }
    }

    public void ShowNotifySupplyArrived()
    {
        if (isCanShowSupplyArrived)
        {
            ZUIManager.Instance.OpenPopup(popupNotifySupplyArrived);
            popupNotifySupplyArrived.transform.FindInChildren("txtAmountGold").GetComponent<TextMeshProUGUI>()
                .SetText("{0}", Singleton<SupplyAdsController>.Instance.GetMoneyReward());
            popupNotifySupplyArrived.transform.FindInChildren("txtAmountGem").GetComponent<TextMeshProUGUI>()
                .SetText("{0}", Singleton<SupplyAdsController>.Instance.GetGemReward());

            // The Coroutine handle is captured by the ad callback, so a finished ad can stop the
            // auto-close.
            var coroutineCountDownSupplyArrived = StartCoroutine(CoroutineCountDownSupplyArrivedPopUp());

            var btnWatchAdsSupplyArrived = popupNotifySupplyArrived.transform.FindInChildren("btnWatchAds")
                .GetComponent<Button>();
            btnWatchAdsSupplyArrived.onClick.RemoveAllListeners();
            btnWatchAdsSupplyArrived.onClick.AddListener(() =>
            {
                // Gems, WatchedAds and the close run only inside the callback passed to
                // ShowRewardedAds.
                Singleton<IronSourceManager>.Instance.ShowRewardedAds(() =>
                {
                    Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGem,
                        btnWatchAdsSupplyArrived.transform.position);
                    // Without this stop, the countdown would still call ClosePopupAdsSupply and
                    // close the popup again after the ad reward.
                    StopCoroutine(coroutineCountDownSupplyArrived);

                    Singleton<SupplyAdsController>.Instance.WatchedAds();
                    ZUIManager.Instance.ClosePopup(popupNotifySupplyArrived);
                });
            });
        }
    }

    public void ClosePopupAdsSupply()
    {
        Singleton<SupplyAdsController>.Instance.ClosePopup();
    }

    private IEnumerator CoroutineCountDownSupplyArrivedPopUp()
    {
        var txtCountDownToClosePopUp =
            popupNotifySupplyArrived.transform.FindInChildren("txtCountDown").GetComponent<TextMeshProUGUI>();
        var delay = new WaitForSeconds(1f);
        // Counts 5 down to 0, showing six values one second apart, so the popup closes about six
        // seconds after opening.
        for (int i = 5; i >= 0; i--)
        {
            txtCountDownToClosePopUp.SetText(i.ToString());
            yield return delay;
        }

        // The timeout path calls the controller's ClosePopup, while the ad path calls WatchedAds
        // instead.
        ClosePopupAdsSupply();
        ZUIManager.Instance.ClosePopup(popupNotifySupplyArrived);
    }

    public void ShowNotifyLeaderboard()
    {
        // As in UILeaderboard.Open, the handler is opened before it is asked whether to show the
        // popup.
        Singleton<FakeLeaderboardHandler>.Instance.OpenLeaderboard();
        if (Singleton<FakeLeaderboardHandler>.Instance.IsShowPopupOpenLeaderboard())
        {
            // Escape-as-back stays off while this popup is open. Only the button below turns it
            // back on.
            ZUIManager.Instance.EscIsBack = false;
            ZUIManager.Instance.OpenPopup(popupNotifyLeaderboard);
            // Children are found by index: 7 is gold, 8 is silver, 6 is bronze and 9 is the
            // button. Reordering the popup's hierarchy breaks this.
            popupNotifyLeaderboard.transform.GetChild(7).GetComponent<TextMeshProUGUI>()
                .SetText("{0} <sprite=3>", FakeLeaderboardHandler.gem_reward_when_get_gold);
            popupNotifyLeaderboard.transform.GetChild(8).GetComponent<TextMeshProUGUI>()
                .SetText("{0} <sprite=3>", FakeLeaderboardHandler.gem_reward_when_get_silver);
            popupNotifyLeaderboard.transform.GetChild(6).GetComponent<TextMeshProUGUI>()
                .SetText("{0} <sprite=3>", FakeLeaderboardHandler.gem_reward_when_get_bronze);
            var btnOpenLeaderboard = popupNotifyLeaderboard.transform.GetChild(9).GetComponent<Button>();
            btnOpenLeaderboard.onClick.RemoveAllListeners();
            btnOpenLeaderboard.onClick.AddListener(() =>
            {
                ZUIManager.Instance.EscIsBack = true;
                // The leaderboard popup is opened by name before this notification is closed.
                ZUIManager.Instance.OpenPopup("UI-Leaderboard");
                ZUIManager.Instance.ClosePopup(popupNotifyLeaderboard);
            });
        }
    }

    public void ClosePopup()
    {
        // Also used by the Christmas button, which closes the event popup through Back.
        ZUIManager.Instance.Back();
    }
}
