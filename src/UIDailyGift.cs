/*
 * Builds the 28-cell daily gift grid and shows the claimed reward. Start clones itemClone once per
 * day, gives the days in daySpecial the special background and lets each cell draw itself. A claim
 * sets itemDailyGiftSelected and opens the reward popup; closing it opens the container shop for
 * chest rewards, re-reads the current day and redraws only that cell.
 */
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIDailyGift : Popup
{
    [Header("Manager")]
    public ItemDailyGift itemDailyGiftSelected;
    public DailyGiftHandler dailyGiftHandler;

    [Header("Clone")]
    public ItemDailyGift itemClone;
    public RectTransform lstContentClone;

    [Header("Popup Reward Normal")]
    public Popup popupShowReward;
    public Image imgIconReward;
    public TextMeshProUGUI txtAmountReward;

    [Header("Resources")]
    public Sprite sprBGItemNormal;
    public Sprite sprBGItemSpecial;
    [HideInInspector]
    public PopupReceiveRewardContainer popupReward;
    /// <summary>
    /// Set from the handler in Start and again when the reward popup closes; each cell compares its
    /// dayItem with it.
    /// </summary>
    public int currentDay = 3;

    /// <summary>
    /// Zero-based day indexes in ascending order, walked by daySpecialInUI as the loop reaches each
    /// one.
    /// </summary>
    private int[] daySpecial = { 6, 13, 20, 27 };
    private void Start()
    {
        currentDay = dailyGiftHandler.GetCurrentDate();
        int daySpecialInUI = 0;
        for (int i = 0; i < 28; i++)
        {
            int day = i;
            ItemDailyGift itemDailyGift = Instantiate(itemClone);
            itemDailyGift.transform.SetParent(lstContentClone);
            itemDailyGift.transform.localScale = Vector3.one;
            itemDailyGift.name = "Item Daily Gift " + day;
            itemDailyGift.dayItem = day;
            // daySpecialInUI advances only on a match; after day 27 it is 4, past the end, but the
            // loop also stops at 27, so it is not read again.
            if (daySpecial[daySpecialInUI] == day)
            {
                itemDailyGift.bgItem.sprite = sprBGItemSpecial;
                daySpecialInUI++;
            }
            else
            {
                itemDailyGift.bgItem.sprite = sprBGItemNormal;
            }
            itemDailyGift.bgItem.SetNativeSize();
            itemDailyGift.bgItem.rectTransform.sizeDelta *= 1.5f;
            itemDailyGift.InitItem();
            itemDailyGift.gameObject.SetActive(true);
        }
    }

    public void OpenPopupShowReward()
    {
        ZUIManager.Instance.OpenPopup(popupShowReward);
        var itemData = itemDailyGiftSelected.itemRewardData;
        txtAmountReward.SetText("{0}", itemData.amount);
        switch (itemData.kind)
        {
            case GameUnit.Chest:
                // Chests use the container sprite by kindOfModule; other kinds use the indexed
                // lookup, so the popup shows the exact module kind.
                imgIconReward.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconContainer[itemData.kindOfModule];
                imgIconReward.SetNativeSize();
                break;
            default:
                EzDataBindingMenu.Instance.SetupImageWithUnitKind(imgIconReward, itemData.kind, itemData.kindOfModule);
                break;
        }
    }
    public void ClosePopupShowReward()
    {
        Back();
        // reward container
        if (itemDailyGiftSelected.itemRewardData.kind == GameUnit.Chest)
        {
            ZUIManager.Instance.OpenPopup("Popup_UIPanelOpenShopContainer");
            if (popupReward == null)
            {
                // Cached from the popup that just opened, on the first chest claim only.
                popupReward = ZUIManager.Instance.CurActivePopup.GetComponent<PopupReceiveRewardContainer>();
            }

            int containerIndex = itemDailyGiftSelected.itemRewardData.kindOfModule;
            popupReward.ForceOpenShop(containerIndex, 1);
        }

        currentDay = dailyGiftHandler.GetCurrentDate();
        // Redraws the claimed cell against the new day, then clears the selection.
        itemDailyGiftSelected.InitItem();
        itemDailyGiftSelected = null;
    }


    public void Back()
    {
        ZUIManager.Instance.Back();
    }
}
