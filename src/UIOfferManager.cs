/*
 * Opens the shop's offer popups (starter pack, Christmas event, premium and supply pack), fills in
 * their prices, icons and amounts by finding children by name or child index, and connects each
 * buy button to a ShopHandler purchase call. The success callback of that call updates the UI. The
 * starter pack, the Christmas item offers and the supply pack share one purchase-complete popup.
 * Its reward slots, backgrounds and close button are reconfigured by whichever flow prepared it
 * last, so that flow decides what the popup shows and what closing it does. Every buy and close
 * button is cleared with RemoveAllListeners before a new listener is added, so reopening a popup
 * does not stack handlers. ZUIManager.EscIsBack is switched off while the purchase-complete popup
 * is pending and switched back on by that popup's close handlers.
 */
using DG.Tweening;
using MoreMountains.Tools;
using Sirenix.OdinInspector;
using SkyGameKit;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Keeps no purchase state of its own. Between calls it holds only the inspector references below
/// and the listeners attached to the shared buttons.
/// </summary>
public class UIOfferManager : Singleton<UIOfferManager>
{
    /// <summary>
    /// Each offer popup is opened by exactly one Show method below, which refills its content on
    /// every open.
    /// </summary>
    [Header("Popup Offer - UI Shop")]
    public Popup popupOfferStarterPack;
    public Popup popupOfferChristmas;
    public Popup popupOfferPremium;
    public Popup popupOfferSupplyPack;

    /// <summary>
    /// Shared reward popup, reused by the starter pack, the Christmas item offers and the supply
    /// pack.
    /// </summary>
    [Header("Popup Show Purchase Complete")]
    public Popup popupShowPurchaseComplete;
    /// <summary>
    /// The listener on this button is replaced by each flow that fills the reward popup. Closing it
    /// therefore does what the most recent purchase set up.
    /// </summary>
    public Button btnClosePopupShowPurchaseComplete;
    /// <summary>
    /// Selected by index in OpenPopupPurchaseComplete: 0 for the starter pack and 1 for the
    /// Christmas items. The supply pack flow hides them all.
    /// </summary>
    public RectTransform[] backgroundPurchaseCompletes;
    /// <summary>
    /// Reward slots, filled from index 0 up. The starter pack writes slots 0 to 5, so the array
    /// needs at least six entries. The supply pack needs two slots plus one per chest and one per
    /// booster.
    /// </summary>
    public BoxItemPurchaseComplete[] boxItemPurchaseCompletes;
    /// <summary>
    /// Number passed to the Delay helper by ClosePopup.
    /// </summary>
    public float delayClosePopup = 0.25f;
    /// <summary>
    /// Initialized to an empty lambda, so invoking it when nothing has subscribed does nothing
    /// instead of throwing.
    /// </summary>
    public System.Action OnPurchasePremiumSubscription = () => { };

    public void ClosePopup(Popup inputPopup)
    {
        // The close is handed to the Delay helper with delayClosePopup instead of being sent to
        // ZUIManager directly.
        this.Delay(delayClosePopup, () =>
        {
            ZUIManager.Instance.ClosePopup(inputPopup);
        });
    }

    // 0: StarterPack -  1:ChristmasEvent
    public void OpenPopupPurchaseComplete(int idBG)
    {
        // Hides every slot's parent first, so the caller's success handler can re-enable only the
        // slots it fills. Without this, slots from an earlier purchase would stay visible.
        for (int i = 0; i < boxItemPurchaseCompletes.Length; i++)
        {
            boxItemPurchaseCompletes[i].imgIcon.transform.parent.gameObject.SetActive(false);
        }

        ZUIManager.Instance.OpenPopup(popupShowPurchaseComplete);

        // Shows only the background whose index equals idBG. An idBG outside the array range
        // leaves every background hidden.
        for (int i = 0; i < backgroundPurchaseCompletes.Length; i++)
        {
            backgroundPurchaseCompletes[i].gameObject.SetActive(i == idBG);
        }
    }

    #region ============ OFFER

    // ==================STARTER PACK
    public void ShowPopupStarterPack(string inputTextPriceOriginal, string inputTextPriceSale, bool isSelled, System.Action refeshStateUIStarterPack)
    {
        // The price texts and the buy button are looked up by child name on every open, so these
        // names must exist somewhere under the popup.
        ZUIManager.Instance.OpenPopup(popupOfferStarterPack);
        popupOfferStarterPack.transform.FindInChildren("txtPriceOriginal").GetComponent<TextMeshProUGUI>().SetText(inputTextPriceOriginal);
        popupOfferStarterPack.transform.FindInChildren("txtPriceSale").GetComponent<TextMeshProUGUI>().SetText(inputTextPriceSale);
        Button btnBuyOffer = popupOfferStarterPack.transform.FindInChildren("btnBuyOffer").GetComponent<Button>();
        // Listeners are cleared even when the offer is already sold. A sold offer keeps a disabled
        // button with no handler.
        btnBuyOffer.onClick.RemoveAllListeners();
        if (isSelled)
        {
            btnBuyOffer.interactable = false;
        }
        else
        {
            btnBuyOffer.interactable = true;
            btnBuyOffer.onClick.AddListener(() =>
            {
                // Everything below runs only inside ShopHandler's success callback, so rewards are
                // displayed only after BuyOffer reports back.
                ShopHandler.Instance.BuyOffer(OfferKind.StarterPack, (x) =>
                {
                    refeshStateUIStarterPack();
                    ClosePopup(popupOfferStarterPack);
                    // Escape-as-back stays off while the reward popup is up. The close handler
                    // below switches it on again.
                    ZUIManager.Instance.EscIsBack = false;
                    // Background 0 belongs to the starter pack. This call also hides every slot,
                    // so it must run before the slots below are enabled.
                    OpenPopupPurchaseComplete(0);

                    #region == Show Icon

                    // 1: aircraft
                    boxItemPurchaseCompletes[0].imgIcon.transform.parent.gameObject.SetActive(true);
                    // Each icon is reset to its sprite's native size and then scaled. Aircraft,
                    // wingman and device icons are doubled, the container icon is tripled, and the
                    // gem and gold icons stay native.
                    boxItemPurchaseCompletes[0].imgIcon.sprite = ResourceChapter.Instance.iconAircraftKinds[(int)AircraftKind.GrummanF6FHellcat];
                    boxItemPurchaseCompletes[0].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[0].imgIcon.rectTransform.sizeDelta *= 2;
                    boxItemPurchaseCompletes[0].txtAmount.SetText("1");

                    // 2: wingman
                    boxItemPurchaseCompletes[1].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[1].imgIcon.sprite = ResourceChapter.Instance.iconWingManKinds[(int)WingmanKind.XF5FSkyrocket];
                    boxItemPurchaseCompletes[1].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[1].imgIcon.rectTransform.sizeDelta *= 2;
                    boxItemPurchaseCompletes[1].txtAmount.SetText("1");

                    // 3: Device
                    boxItemPurchaseCompletes[2].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[2].imgIcon.sprite = ResourceChapter.Instance.iconDeviceKinds[(int)DeviceKind.B52];
                    boxItemPurchaseCompletes[2].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[2].imgIcon.rectTransform.sizeDelta *= 2;
                    boxItemPurchaseCompletes[2].txtAmount.SetText("1");

                    // 4: Gem
                    boxItemPurchaseCompletes[3].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[3].imgIcon.sprite = ResourceChapter.Instance.sprIconGem;
                    boxItemPurchaseCompletes[3].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[3].txtAmount.SetText("100");

                    // 5: Gold
                    boxItemPurchaseCompletes[4].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[4].imgIcon.sprite = ResourceChapter.Instance.sprIconMoney;
                    boxItemPurchaseCompletes[4].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[4].txtAmount.SetText("10000");

                    // 6: Container
                    boxItemPurchaseCompletes[5].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[5].imgIcon.sprite = ResourceChapter.Instance.sprIconContainer[0];
                    boxItemPurchaseCompletes[5].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[5].imgIcon.rectTransform.sizeDelta *= 3;
                    boxItemPurchaseCompletes[5].txtAmount.SetText("2");
    
                    #endregion
                    
                    // Replaces any close handler left by an earlier purchase, so closing this
                    // reward popup leads to the container shop.
                    btnClosePopupShowPurchaseComplete.onClick.RemoveAllListeners();
                    btnClosePopupShowPurchaseComplete.onClick.AddListener(() =>
                    {
                        ZUIManager.Instance.EscIsBack = true;
                        ClosePopup(popupShowPurchaseComplete);
                        // The container popup is opened by name and then read back through
                        // CurActivePopup. This relies on that popup being the active one right
                        // after OpenPopup returns.
                        ZUIManager.Instance.OpenPopup("Popup_UIPanelOpenShopContainer");
                        PopupReceiveRewardContainer _popup = ZUIManager.Instance.CurActivePopup.GetComponent<PopupReceiveRewardContainer>();
                        // The second argument, 2, matches the container amount shown in slot 5
                        // above.
                        _popup.ForceOpenShop(0, 2);
                    });
                });
            });
        }
    }

    // ==================CHRISTMASE EVENT
    [Button]
    public void ShowPopupOfferEventMerryChristmas()
    {
        // Odin's Button attribute lets this method be run from the inspector. The popup opens
        // first, then its three pack panels and three buy buttons are found by name.
        ZUIManager.Instance.OpenPopup(popupOfferChristmas);

        string _nameTextPrice = "txtPrice";
        string _nameIconItem = "IconItem";
        string _nameTextAmount = "txtAmount";

        // #1: Items Pack
        Transform PackBell1 = popupOfferChristmas.transform.FindInChildren("PackBell1");
        Transform PackBell2 = popupOfferChristmas.transform.FindInChildren("PackBell2");
        Transform PackBell3 = popupOfferChristmas.transform.FindInChildren("PackBell3");

        // Button Pack
        Button btnBuyPack1 = popupOfferChristmas.transform.FindInChildren("btnBuyBell1").GetComponent<Button>();
        Button btnBuyPack2 = popupOfferChristmas.transform.FindInChildren("btnBuyBell2").GetComponent<Button>();
        Button btnBuyPack3 = popupOfferChristmas.transform.FindInChildren("btnBuyBell3").GetComponent<Button>();

        // The current Xmas offer kind chooses between two layouts for the same three panels: bell
        // packs, or single aircraft, wingman and device items.
        if (XmasEventManager.Instance.GetOffer().kind == OfferKind.XmasBells)
        {
            // Items Pack
            PackBell1.FindInChildren(_nameTextAmount).GetComponent<TextMeshProUGUI>().SetText("{0}", XmasEventInfoWrapper.GetNumberOfBellToBuy(XmasIAPKind.Bell_1));
            PackBell2.FindInChildren(_nameTextAmount).GetComponent<TextMeshProUGUI>().SetText("{0}", XmasEventInfoWrapper.GetNumberOfBellToBuy(XmasIAPKind.Bell_2));
            PackBell3.FindInChildren(_nameTextAmount).GetComponent<TextMeshProUGUI>().SetText("{0}", XmasEventInfoWrapper.GetNumberOfBellToBuy(XmasIAPKind.Bell_3));

            Image IconItem_1 = PackBell1.FindInChildren(_nameIconItem).GetComponent<Image>();
            IconItem_1.sprite = ResourceChapter.Instance.spriteIconBells[0];
            IconItem_1.SetNativeSize();
            // Bell icons are halved from native size, while the item icons in the other branch are
            // doubled.
            IconItem_1.rectTransform.sizeDelta /= 2;

            Image IconItem_2 = PackBell2.FindInChildren(_nameIconItem).GetComponent<Image>();
            IconItem_2.sprite = ResourceChapter.Instance.spriteIconBells[1];
            IconItem_2.SetNativeSize();
            IconItem_2.rectTransform.sizeDelta /= 2;

            Image IconItem_3 = PackBell3.FindInChildren(_nameIconItem).GetComponent<Image>();
            IconItem_3.sprite = ResourceChapter.Instance.spriteIconBells[2];
            IconItem_3.SetNativeSize();
            IconItem_3.rectTransform.sizeDelta /= 2;

            // Price text is the localized price that IAPController returns for this bell kind's
            // product id.
            btnBuyPack1.transform.FindInChildren(_nameTextPrice).GetComponent<TextMeshProUGUI>().SetText(IAPController.Instance.GetLocalizePrice(XmasEventInfoWrapper.GetIAPProductID(XmasIAPKind.Bell_1)));
            btnBuyPack1.onClick.RemoveAllListeners();
            btnBuyPack1.onClick.AddListener(() =>
            {
                ShopHandler.Instance.BuyXmasEventOffer(XmasIAPKind.Bell_1, (x) =>
                {
                    // A bell purchase does not use the purchase-complete popup. It only calls
                    // AnimationSpawnItemUI.PoolItem with the bell type at the button's position.
                    AnimationSpawnItemUI.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemBell, btnBuyPack1.transform.position);
                });
            });

            btnBuyPack2.transform.FindInChildren(_nameTextPrice).GetComponent<TextMeshProUGUI>().SetText(IAPController.Instance.GetLocalizePrice(XmasEventInfoWrapper.GetIAPProductID(XmasIAPKind.Bell_2)));
            btnBuyPack2.onClick.RemoveAllListeners();
            btnBuyPack2.onClick.AddListener(() =>
            {
                ShopHandler.Instance.BuyXmasEventOffer(XmasIAPKind.Bell_2, (x) =>
                {
                    AnimationSpawnItemUI.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemBell, btnBuyPack2.transform.position);
                });
            });

            btnBuyPack3.transform.FindInChildren(_nameTextPrice).GetComponent<TextMeshProUGUI>().SetText(IAPController.Instance.GetLocalizePrice(XmasEventInfoWrapper.GetIAPProductID(XmasIAPKind.Bell_3)));
            btnBuyPack3.onClick.RemoveAllListeners();
            btnBuyPack3.onClick.AddListener(() =>
            {
                ShopHandler.Instance.BuyXmasEventOffer(XmasIAPKind.Bell_3, (x) =>
                {
                    AnimationSpawnItemUI.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemBell, btnBuyPack3.transform.position);
                });
            });
        }
        else
        {
            // Items Pack
            PackBell1.FindInChildren(_nameTextAmount).GetComponent<TextMeshProUGUI>().SetText("x1");
            PackBell2.FindInChildren(_nameTextAmount).GetComponent<TextMeshProUGUI>().SetText("x1");
            PackBell3.FindInChildren(_nameTextAmount).GetComponent<TextMeshProUGUI>().SetText("x1");

            // Each panel offers a single item, so every amount shows x1. The sprites match the
            // ones placed in reward slot 0 for each item below.
            Image IconItem_1 = PackBell1.FindInChildren(_nameIconItem).GetComponent<Image>();
            IconItem_1.sprite = ResourceChapter.Instance.iconAircraftKinds[(int)AircraftKind.BeechcraftModel17Staggerwing];
            IconItem_1.SetNativeSize();
            IconItem_1.rectTransform.sizeDelta *= 2;

            Image IconItem_2 = PackBell2.FindInChildren(_nameIconItem).GetComponent<Image>();
            IconItem_2.sprite = ResourceChapter.Instance.iconWingManKinds[(int)WingmanKind.RyanST];
            IconItem_2.SetNativeSize();
            IconItem_2.rectTransform.sizeDelta *= 2;

            Image IconItem_3 = PackBell3.FindInChildren(_nameIconItem).GetComponent<Image>();
            IconItem_3.sprite = ResourceChapter.Instance.iconDeviceKinds[(int)DeviceKind.Snowball];
            IconItem_3.SetNativeSize();
            IconItem_3.rectTransform.sizeDelta *= 2;

            // Each button's price and purchase use the XmasIAPKind of the item shown in the panel
            // above it.
            btnBuyPack1.transform.FindInChildren(_nameTextPrice).GetComponent<TextMeshProUGUI>().SetText(IAPController.Instance.GetLocalizePrice(XmasEventInfoWrapper.GetIAPProductID(XmasIAPKind.Aircraft)));
            btnBuyPack1.onClick.RemoveAllListeners();
            btnBuyPack1.onClick.AddListener(() =>
            {
                ShopHandler.Instance.BuyXmasEventOffer(XmasIAPKind.Aircraft, (x) =>
                {
                    // Unlike the starter pack, this uses background 1 and fills only slot 0, since
                    // one purchase grants one item.
                    ClosePopup(popupOfferChristmas);
                    ZUIManager.Instance.EscIsBack = false;
                    OpenPopupPurchaseComplete(1);

                    boxItemPurchaseCompletes[0].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[0].imgIcon.sprite = ResourceChapter.Instance.iconAircraftKinds[(int)AircraftKind.BeechcraftModel17Staggerwing];
                    boxItemPurchaseCompletes[0].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[0].imgIcon.rectTransform.sizeDelta *= 2;
                    boxItemPurchaseCompletes[0].txtAmount.SetText("1");

                    // Closing only turns Escape back on and closes the reward popup. No container
                    // shop follows for these items.
                    btnClosePopupShowPurchaseComplete.onClick.RemoveAllListeners();
                    btnClosePopupShowPurchaseComplete.onClick.AddListener(() =>
                    {
                        ZUIManager.Instance.EscIsBack = true;
                        ClosePopup(popupShowPurchaseComplete);
                    });
                });
            });
            // Same flow as the aircraft button, but for the wingman product and sprite.
            btnBuyPack2.transform.FindInChildren(_nameTextPrice).GetComponent<TextMeshProUGUI>().SetText(IAPController.Instance.GetLocalizePrice(XmasEventInfoWrapper.GetIAPProductID(XmasIAPKind.Wingman)));
            btnBuyPack2.onClick.RemoveAllListeners();
            btnBuyPack2.onClick.AddListener(() =>
            {
                ShopHandler.Instance.BuyXmasEventOffer(XmasIAPKind.Wingman, (x) =>
                {
                    ClosePopup(popupOfferChristmas);
                    ZUIManager.Instance.EscIsBack = false;
                    OpenPopupPurchaseComplete(1);

                    boxItemPurchaseCompletes[0].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[0].imgIcon.sprite = ResourceChapter.Instance.iconWingManKinds[(int)WingmanKind.RyanST];
                    boxItemPurchaseCompletes[0].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[0].imgIcon.rectTransform.sizeDelta *= 2;
                    boxItemPurchaseCompletes[0].txtAmount.SetText("1");

                    btnClosePopupShowPurchaseComplete.onClick.RemoveAllListeners();
                    btnClosePopupShowPurchaseComplete.onClick.AddListener(() =>
                    {
                        ZUIManager.Instance.EscIsBack = true;
                        ClosePopup(popupShowPurchaseComplete);
                    });
                });
            });
            // Same flow again, for the device product and sprite.
            btnBuyPack3.transform.FindInChildren(_nameTextPrice).GetComponent<TextMeshProUGUI>().SetText(IAPController.Instance.GetLocalizePrice(XmasEventInfoWrapper.GetIAPProductID(XmasIAPKind.Device)));
            btnBuyPack3.onClick.RemoveAllListeners();
            btnBuyPack3.onClick.AddListener(() =>
            {
                ShopHandler.Instance.BuyXmasEventOffer(XmasIAPKind.Device, (x) =>
                {
                    ClosePopup(popupOfferChristmas);
                    ZUIManager.Instance.EscIsBack = false;
                    OpenPopupPurchaseComplete(1);

                    boxItemPurchaseCompletes[0].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[0].imgIcon.sprite = ResourceChapter.Instance.iconDeviceKinds[(int)DeviceKind.Snowball];
                    boxItemPurchaseCompletes[0].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[0].imgIcon.rectTransform.sizeDelta *= 2;
                    boxItemPurchaseCompletes[0].txtAmount.SetText("1");

                    btnClosePopupShowPurchaseComplete.onClick.RemoveAllListeners();
                    btnClosePopupShowPurchaseComplete.onClick.AddListener(() =>
                    {
                        ZUIManager.Instance.EscIsBack = true;
                        ClosePopup(popupShowPurchaseComplete);
                    });
                });
            });
        }
    }

    // ==================PREMIUM 
    public void ShowPopupOfferPremium(string inputTextPriceOriginal, string inputTextPriceSale, bool isSelled, System.Action refreshStateUIPremium)
    {
        ZUIManager.Instance.OpenPopup(popupOfferPremium);
        // Same price-and-button pattern as the starter pack, with the same cleared listeners and a
        // disabled button once sold.
        popupOfferPremium.transform.FindInChildren("txtPriceOriginal").GetComponent<TextMeshProUGUI>().SetText(inputTextPriceOriginal);
        popupOfferPremium.transform.FindInChildren("txtPriceSale").GetComponent<TextMeshProUGUI>().SetText(inputTextPriceSale);
        Button btnBuyOffer = popupOfferPremium.transform.FindInChildren("btnBuyOffer").GetComponent<Button>();
        btnBuyOffer.onClick.RemoveAllListeners();
        if (isSelled)
        {
            btnBuyOffer.interactable = false;
        }
        else
        {
            btnBuyOffer.interactable = true;
            btnBuyOffer.onClick.AddListener(() =>
            {
                // On success the popup closes, the caller refreshes its UI, a gem animation starts
                // at the buy button, and UIMenuManager's notify panel shows the premium notice.
                ShopHandler.Instance.BuyOffer(OfferKind.PremiumStatus, (x) =>
                {
                    ClosePopup(popupOfferPremium);
                    refreshStateUIPremium();
                    AnimationSpawnItemUI.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGem, btnBuyOffer.transform.position);
                    UIMenuManager.Instance.uiNotifyNews.GetComponent<UINotifyNews>().ShowNotifyPremiumPack();
                    // The null-conditional ?.Invoke skips the call when ShopHandler's event has no
                    // subscribers.
                    ShopHandler.Instance.OnBuyPremiumSubscription?.Invoke();
                });
            });
        }
    }

    // ==================SUPPLY PACK
    public void ShowPopupOfferSupplyPack(string inputTextPriceOriginal, string inputTextPriceSale, bool isSelled, System.Action refreshStateUISupplyPack)
    {
        ZUIManager.Instance.OpenPopup(popupOfferSupplyPack);
        popupOfferSupplyPack.transform.FindInChildren("txtPriceOriginal").GetComponent<TextMeshProUGUI>().SetText(inputTextPriceOriginal);
        popupOfferSupplyPack.transform.FindInChildren("txtPriceSale").GetComponent<TextMeshProUGUI>().SetText(inputTextPriceSale);
        
        // lib ui
        Transform rectListIconContainer = popupOfferSupplyPack.transform.FindInChildren("GroupIconContainer");
        Transform rectListIconBooster = popupOfferSupplyPack.transform.FindInChildren("GroupIconAdTech");
        // The Spine box is taken as the popup's child at index 3. The close handler later returns
        // it to sibling index 3, so the prefab's child order must keep it there.
        SkeletonGraphic boxSpine = popupOfferSupplyPack.transform.GetChild(3).GetComponent<SkeletonGraphic>();

        // rect overlay
        Vector3 vtScaleBoxSpine = Vector3.one * 0.83f;
        // After a purchase these play on track 0: idle3 once, then idle4 and idle queued behind
        // it.
        string nameStateBoxSpine1 = "animation idle3";
        string nameStateBoxSpine2 = "animation idle4";
        string nameStateBoxSpine3 = "animation idle";

        // This string is both the name used to find the overlay object and the id passed to
        // DOTween.Play, so the tween id and the object name must be the same.
        string nameBGOverlaySupplyPack = "BG-OverlaySupplyPack";
        Transform rectBGOverlaySupplyPack = popupOfferSupplyPack.transform.FindInChildren(nameBGOverlaySupplyPack);

        // The offer data is read once here. The close handler and the purchase callback below
        // capture it and the local caches, so they use the values from the moment the popup was
        // opened.
        SupplyOfferImp supplyPackInfo = SupplyOfferMechanim.GetSupplyOffer();

        // 0: Title Pack
        switch (supplyPackInfo.listChest.Count)
        {
            // The title follows the chest count. A count other than 1, 2 or 3 leaves the previous
            // title text in place.
            case 1:
                popupOfferSupplyPack.transform.FindInChildren("txtTitlePack").GetComponent<TextMeshProUGUI>().SetText("SUPPLY PACK I");
                break;

            case 2:
                popupOfferSupplyPack.transform.FindInChildren("txtTitlePack").GetComponent<TextMeshProUGUI>().SetText("SUPPLY PACK II");
                break;

            case 3:
                popupOfferSupplyPack.transform.FindInChildren("txtTitlePack").GetComponent<TextMeshProUGUI>().SetText("SUPPLY PACK III");
                break;
        }

        // Rich text: the gem amount in blue with sprite 3, then a tab and the gold amount with
        // sprite 2. For example, gems 50 and gold 5000 give "+50 <sprite=3>", a tab, then "+5000
        // <sprite=2>", with the colour tag wrapping "+50".
        string _descriptionPack = string.Format("<color=#009CFF>+{0}</color> <sprite=3>\t  +{1} <sprite=2>", supplyPackInfo.gems, supplyPackInfo.gold);
        // The description text is found by child index 8 of the popup, not by name.
        popupOfferSupplyPack.transform.GetChild(8).GetComponent<TextMeshProUGUI>().SetText(_descriptionPack);

        // 1: add icon container
        for (int index = 0; index < rectListIconContainer.childCount; index++)
        {
            // Shows the first listChest.Count slots and hides the rest. For example, 2 chests with
            // 3 slots show slots 0 and 1 and hide slot 2.
            if (index < supplyPackInfo.listChest.Count)
            {
                rectListIconContainer.GetChild(index).gameObject.SetActive(true);
            }
            else
            {
                rectListIconContainer.GetChild(index).gameObject.SetActive(false);
            }
        }

        int indexChest = 0;
        // Chest amounts are cached in listChest order for the close handler. That handler reads
        // index 0 unconditionally, so the offer is expected to hold at least one chest.
        int[] cacheCountChestCanOpen = new int[supplyPackInfo.listChest.Count];
        foreach (var chestInfo in supplyPackInfo.listChest)
        {
            // Slots are taken by child index, so there must be no more chests than child slots.
            Transform rectIcon = rectListIconContainer.GetChild(indexChest);
            Image imgIcon = rectIcon.GetChild(0).GetComponent<Image>();
            imgIcon.sprite = ResourceChapter.Instance.sprIconContainer[(int)chestInfo.Key];
            imgIcon.SetNativeSize();
            // Chest icons are enlarged to four times native size, in both the offer and the reward
            // slots.
            imgIcon.rectTransform.sizeDelta *= 4;

            rectIcon.GetChild(1).GetComponent<TextMeshProUGUI>().SetText("x{0}", chestInfo.Value);
            cacheCountChestCanOpen[indexChest] = chestInfo.Value;
            ++indexChest;
        }

        // With more than two chests, the last child moves to sibling position 1. For three
        // children A, B, C the order becomes A, C, B.
        if (supplyPackInfo.listChest.Count > 2)
        {
            rectListIconContainer.GetChild(rectListIconContainer.childCount - 1).SetSiblingIndex(1);
        }

        // 2: add icon booster
        int indexBooster = 0;
        foreach (var boosterInfo in supplyPackInfo.listAdvanceTech)
        {
            // Only the amount text (child 1 of each booster slot) is set here, in listAdvanceTech
            // order.
            rectListIconBooster.GetChild(indexBooster).GetChild(1).GetComponent<TextMeshProUGUI>().SetText("x{0}", boosterInfo.Value);
            ++indexBooster;
        }

        // try hide all img icon before show
        for (int i = 0; i < boxItemPurchaseCompletes.Length; i++)
        {
            // The reward popup is prepared now, before any purchase, but opened only by the
            // purchase callback. That is why its slots are cleared here rather than through
            // OpenPopupPurchaseComplete.
            boxItemPurchaseCompletes[i].imgIcon.transform.parent.gameObject.SetActive(false);
        }

        // hide all bg
        for (int i = 0; i < backgroundPurchaseCompletes.Length; i++)
        {
            // Every background is hidden, so the supply pack's reward popup shows none of the
            // shared backgrounds.
            backgroundPurchaseCompletes[i].gameObject.SetActive(false);
        }

        // 1: gem
        boxItemPurchaseCompletes[0].imgIcon.transform.parent.gameObject.SetActive(true);
        // Slots 0 and 1 always hold gems and gold at native size, with the amounts from the offer
        // data.
        boxItemPurchaseCompletes[0].imgIcon.sprite = ResourceChapter.Instance.sprIconGem;
        boxItemPurchaseCompletes[0].imgIcon.SetNativeSize();
        boxItemPurchaseCompletes[0].txtAmount.SetText("{0}", supplyPackInfo.gems);
        
        // 2: gold
        boxItemPurchaseCompletes[1].imgIcon.transform.parent.gameObject.SetActive(true);
        boxItemPurchaseCompletes[1].imgIcon.sprite = ResourceChapter.Instance.sprIconMoney;
        boxItemPurchaseCompletes[1].imgIcon.SetNativeSize();
        boxItemPurchaseCompletes[1].txtAmount.SetText("{0}", supplyPackInfo.gold);

        // 3- 5 container
        int indexBox = 2;
        // Chests fill slots from index 2 and boosters follow. For example, 2 chests and 3 boosters
        // use slots 2 to 3 and 4 to 6.
        foreach (var chestInfo in supplyPackInfo.listChest)
        {
            boxItemPurchaseCompletes[indexBox].imgIcon.transform.parent.gameObject.SetActive(true);
            boxItemPurchaseCompletes[indexBox].imgIcon.sprite = ResourceChapter.Instance.sprIconContainer[(int)chestInfo.Key];
            boxItemPurchaseCompletes[indexBox].imgIcon.SetNativeSize();
            boxItemPurchaseCompletes[indexBox].imgIcon.rectTransform.sizeDelta *= 4;
            boxItemPurchaseCompletes[indexBox].txtAmount.SetText("{0}", chestInfo.Value);
            indexBox++;
        }
        
        foreach (var boosterInfo in supplyPackInfo.listAdvanceTech)
        {
            boxItemPurchaseCompletes[indexBox].imgIcon.transform.parent.gameObject.SetActive(true);
            // Booster icons stay at native size, unlike the chest icons, which are enlarged four
            // times.
            boxItemPurchaseCompletes[indexBox].imgIcon.sprite = ResourceChapter.Instance.iconBoostKinds[(int)boosterInfo.Key];
            boxItemPurchaseCompletes[indexBox].imgIcon.SetNativeSize();
            boxItemPurchaseCompletes[indexBox].txtAmount.SetText("{0}", boosterInfo.Value);
            indexBox++;
        }

        // close offer buy supply
        btnClosePopupShowPurchaseComplete.onClick.RemoveAllListeners();
        // Closing the reward popup returns the Spine box to the offer popup at index 3 with its
        // scale, closes both popups, turns Escape back on, and opens the container shop for the
        // first chest.
        btnClosePopupShowPurchaseComplete.onClick.AddListener(() =>
        {
            boxSpine.transform.SetParent(popupOfferSupplyPack.transform);
            boxSpine.transform.localScale = vtScaleBoxSpine;
            boxSpine.transform.SetSiblingIndex(3);

            ClosePopup(popupOfferSupplyPack);
            ZUIManager.Instance.EscIsBack = true;
            ClosePopup(popupShowPurchaseComplete);

            ZUIManager.Instance.OpenPopup("Popup_UIPanelOpenShopContainer");
            PopupReceiveRewardContainer _popup = ZUIManager.Instance.CurActivePopup.GetComponent<PopupReceiveRewardContainer>();
            // The count passed here is the cached amount of the first chest in listChest.
            _popup.ForceOpenShop(0, cacheCountChestCanOpen[0]);

            // check show container order as chest info
            switch ((OfferKind)supplyPackInfo.currentIndexOfGem)
            {
                // currentIndexOfGem, cast to OfferKind, decides how many more containers are
                // queued. SupplyPack_2 adds index 1, SupplyPack_3 adds indices 1 and 2, and any
                // other value adds none. The cache must hold that many entries.
                case OfferKind.SupplyPack_2:
                    _popup.AddStoreNextIndexContainer(1, cacheCountChestCanOpen[1]);
                    break;

                case OfferKind.SupplyPack_3:
                    _popup.AddStoreNextIndexContainer(1, cacheCountChestCanOpen[1]);
                    _popup.AddStoreNextIndexContainer(2, cacheCountChestCanOpen[2]);
                    break;
            }
        });

        // callback after purchase complete
        System.Action actionPurchaseCompleteSupplyPack = () =>
        {
            // refesh UI
            refreshStateUISupplyPack();
            // Marked as bought through SupplyOfferMechanim right after the caller's refresh,
            // inside the purchase success callback.
            SupplyOfferMechanim.BoughtSupplyPack();
            DOTween.Play(nameBGOverlaySupplyPack);
            // The box is moved under the overlay found earlier, and its scale is set again because
            // reparenting alters it.
            boxSpine.transform.SetParent(rectBGOverlaySupplyPack);
            boxSpine.transform.localScale = vtScaleBoxSpine;
            boxSpine.AnimationState.SetAnimation(0, nameStateBoxSpine1, false);
            boxSpine.AnimationState.AddAnimation(0, nameStateBoxSpine2, true, 0);
            boxSpine.AnimationState.AddAnimation(0, nameStateBoxSpine3, true, 0);
            // Escape-as-back stays off until the reward popup's close handler turns it back on.
            ZUIManager.Instance.EscIsBack = false;

            // The reward popup prepared above opens 1.7 seconds after the overlay tween and the
            // box animation start.
            this.Delay(1.7f, () =>
            {
                ZUIManager.Instance.OpenPopup(popupShowPurchaseComplete);
            });
        };

        Button btnBuyOffer = popupOfferSupplyPack.transform.FindInChildren("btnBuyOffer").GetComponent<Button>();
        btnBuyOffer.onClick.RemoveAllListeners();
        if (isSelled)
        {
            btnBuyOffer.interactable = false;
            // A sold pack also hides its countdown background.
            popupOfferSupplyPack.transform.FindInChildren("bgCountDownPack").gameObject.SetActive(false);
        }
        else
        {
            btnBuyOffer.interactable = true;
            btnBuyOffer.onClick.AddListener(() =>
            {
                // The offer bought is the same currentIndexOfGem cast that the close handler uses
                // to queue containers.
                ShopHandler.Instance.BuyOffer((OfferKind)supplyPackInfo.currentIndexOfGem, (x) =>
                {
                    actionPurchaseCompleteSupplyPack();
                });
            });
        }
    }
    #endregion

    /// <summary>
    /// Serializable so the inspector can fill boxItemPurchaseCompletes. Showing or hiding a slot
    /// toggles imgIcon's parent object, not the image itself.
    /// </summary>
    [System.Serializable]
    public class BoxItemPurchaseComplete
    {
        public Image imgIcon;
        public TextMeshProUGUI txtAmount;
    }
}
