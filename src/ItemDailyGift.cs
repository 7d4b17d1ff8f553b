/*
 * Draws one day cell of the daily gift grid and wires its button. InitItem reads the reward for
 * dayItem from the owning UIDailyGift's handler, sets the day label, amount and icon, and compares
 * dayItem with currentDay to show the cell as claimed, claimable or pending. The button shows an
 * info popup for the reward kind, except on today's cell while a claim is open, where it claims
 * the reward, hands this cell to UIDailyGift as the selected item and opens the reward popup.
 * UIDailyGift calls InitItem again after the claim to redraw the cell.
 */
using MoreMountains.Tools;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemDailyGift : MonoBehaviour
{
    /// <summary>
    /// Zero-based index into the reward list; the label shows it plus one, so day 0 reads DAY 1.
    /// </summary>
    public int dayItem;
    public UIDailyGift uiDailyGift;

    [Header("UI")]
    public Image bgItem;
    public TextMeshProUGUI txtDay;
    public Image imgIcon;
    public GameObject iconModule;
    public TextMeshProUGUI txtAmountItem;
    public GameObject iconReadyClaim;
    public Button btnClaimReward;
    public GameObject iconComplete;
    [HideInInspector]
    public ItemRewardData itemRewardData;

    public void InitItem()
    {

        // dayItem must be a valid index into the handler's reward list.
        itemRewardData = uiDailyGift.dailyGiftHandler.GetListDailyReward()[dayItem];
        txtDay.SetText("DAY {0}", (dayItem + 1));
        txtAmountItem.SetText("{0}", itemRewardData.amount);

        switch (itemRewardData.kind)
        {
            case GameUnit.Energy:
            case GameUnit.Money:
            case GameUnit.Gem:
            case GameUnit.Boost:
                iconModule.SetActive(false);
                EzDataBindingMenu.Instance.SetupImageWithGameUnit(imgIcon, itemRewardData.kind);
                break;
            case GameUnit.Chest:
                iconModule.SetActive(false);
                // Chest icons come from sprIconContainer by kindOfModule and are then set to
                // native size and tripled, so a 40x40 sprite becomes 120x120.
                imgIcon.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconContainer[itemRewardData.kindOfModule];
                imgIcon.SetNativeSize();
                imgIcon.rectTransform.sizeDelta *= 3;
                break;
            case GameUnit.ModuleAircraft:
                iconModule.SetActive(true);
                EzDataBindingMenu.Instance.SetupImageWithGameUnit(imgIcon, itemRewardData.kind);
                // Each module case scales after SetupImageWithGameUnit has set the native size, so
                // the factor applies to the sprite's own size.
                imgIcon.rectTransform.sizeDelta *= 1.6f;
                break;
            case GameUnit.ModuleWingman:
                iconModule.SetActive(true);
                EzDataBindingMenu.Instance.SetupImageWithGameUnit(imgIcon, itemRewardData.kind);
                imgIcon.rectTransform.sizeDelta *= 1.7f;
                break;
            case GameUnit.ModuleDevice:
                iconModule.SetActive(true);
                EzDataBindingMenu.Instance.SetupImageWithGameUnit(imgIcon, itemRewardData.kind);
                imgIcon.rectTransform.sizeDelta *= 1.55f;
                break;
            case GameUnit.ModuleGoldenAircraft:
            case GameUnit.ModuleGoldenWingman:
                iconModule.SetActive(true);
                EzDataBindingMenu.Instance.SetupImageWithGameUnit(imgIcon, itemRewardData.kind);
                imgIcon.rectTransform.sizeDelta *= 2f;
                break;
            case GameUnit.ModuleGoldenDevice:
                iconModule.SetActive(true);
                EzDataBindingMenu.Instance.SetupImageWithGameUnit(imgIcon, itemRewardData.kind);
                imgIcon.rectTransform.sizeDelta *= 1.8f;
                break;
        }
        // Binds the info-popup listener first; the claimable branch below replaces it with the
        // claim listener.
        SetOnclickInfoItemReward(itemRewardData.kind);
        // Days before currentDay show as completed; the current day is claimable only while the
        // handler allows a claim; later days show neither marker.
        if(dayItem < uiDailyGift.currentDay)
        {
            iconReadyClaim.SetActive(false);
            iconComplete.SetActive(true);
        }
        else if(dayItem == uiDailyGift.currentDay)
        {
            if (uiDailyGift.dailyGiftHandler.IsCanClaim())
            {
                iconReadyClaim.SetActive(true);
                iconComplete.SetActive(false);
                btnClaimReward.onClick.RemoveAllListeners(); 
                btnClaimReward.onClick.AddListener(() =>
                {
                    ClaimDailyGift();
                    // After claiming, the button is rebound to show the reward info, so a second
                    // tap does not reach this claim listener.
                    SetOnclickInfoItemReward(itemRewardData.kind);
                });
            }
            else
            {
                iconReadyClaim.SetActive(false);
                iconComplete.SetActive(false);
            }
        }
        else
        {
            iconReadyClaim.SetActive(false);
            iconComplete.SetActive(false);
        }
    }

    /// <summary>
    /// Energy, HonorPoint, the Craft kinds and any unlisted kind get a listener that does nothing.
    /// </summary>
    private void SetOnclickInfoItemReward(GameUnit kind)
    {
        // Clears any earlier listener, including the claim one, so only one action is bound at a
        // time.
        btnClaimReward.onClick.RemoveAllListeners();
        // kind is captured by the lambda, so the popup shown matches the reward passed in at the
        // time of binding.
        btnClaimReward.onClick.AddListener(() =>
        { 
            switch (kind)
            {
                case GameUnit.Energy:
                    break;
                case GameUnit.Money:
                    // Each kind that shows info opens the mini popup first, then selects which
                    // info it displays.
                    UIPopupInfoMini.ForceOpen();
                    UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.Money);
                    break;
                case GameUnit.Gem:
                    UIPopupInfoMini.ForceOpen();
                    UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.Gems);
                    break;
                case GameUnit.ModuleAircraft:
                    UIPopupInfoMini.ForceOpen();
                    UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RandomAircraftModule);
                    break;
                case GameUnit.ModuleWingman:
                    UIPopupInfoMini.ForceOpen();
                    UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RandomWingmanModule);
                    break;
                case GameUnit.ModuleDevice:
                    UIPopupInfoMini.ForceOpen();
                    UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RandomDeviceModule);
                    break;
                case GameUnit.HonorPoint:
                    break;
                case GameUnit.Boost:
                    UIPopupInfoMini.ForceOpen();
                    UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RandomBooster);
                    break;
                case GameUnit.ModuleGoldenAircraft:
                    UIPopupInfoMini.ForceOpen();
                    UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.GoldenAircraftModule);
                    break;
                case GameUnit.ModuleGoldenWingman:
                    UIPopupInfoMini.ForceOpen();
                    UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.GoldenWingmanModule);
                    break;
                case GameUnit.ModuleGoldenDevice:
                    UIPopupInfoMini.ForceOpen();
                    UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.GoldenDeviceModule);
                    break;
                case GameUnit.CraftAircraft:
                    break;
                case GameUnit.CraftWingman:
                    break;
                case GameUnit.CraftDevice:
                    break;
                case GameUnit.Chest:
                    UIPopupInfoMini.ForceOpen();
                    UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.Container);
                    break;
            }

        });
    }

    /// <summary>
    /// The Odin Button attribute also lets this be run from the inspector.
    /// </summary>
    [Button]
    void ClaimDailyGift()
    {
        // The selected cell must be set before OpenPopupShowReward, which reads its reward data.
        uiDailyGift.dailyGiftHandler.ClaimReward(itemRewardData);
        uiDailyGift.itemDailyGiftSelected = this;
        uiDailyGift.OpenPopupShowReward();
    }
}
