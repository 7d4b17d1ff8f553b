/*
 * Drives a four-tab shop panel (Offer, Container, Module and Gem/Gold) and fills each tab from
 * ShopHandler, sheet data and in-app purchase prices. Start registers the close and tab buttons
 * once, then clones each money box's particle into its box. Each tab click shows one tab root,
 * waits until the end of the frame, fills that tab, and then rebuilds the red-dot state. Red dots
 * use PlayerPrefs flags named after RedDotNotifyTab values, plus conditionApplyRedDotNotify, whose
 * Count is observed to switch the tab dots and the main navigation dot. While the panel is enabled
 * it listens to ShopHandler events, so purchases and resets refresh the prices and container
 * states on screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using MoreMountains.Tools;

public class PanelShop : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// SetSoldOffer uses these two constants for the price labels of an offer marked sold and for
    /// the read-only popups it opens.
    /// </summary>
    private const string emptyString = "";
    private const string soldString = "SOLD";

    public Button btnClosePanelShop;
    
    /// <summary>
    /// redDotNotifyTabShops, btnOpenTabShop and shopTabs are indexed by tab in RedDotNotifyTab
    /// order, 0 Offer to 3 Gem/Gold. The observer in GetRedDotNotify reads redDotNotifyTabShops up
    /// to maxTypeRedDotNotifyTab entries.
    /// </summary>
    [Header("Red Dot Notify")]
    public GameObject[] redDotNotifyTabShops;
    public GroupNavTabSelect navTabSelect;
    /// <summary>
    /// A button's index is cast straight to RedDotNotifyTab when it is clicked. OpenPopupNotEnough
    /// invokes entry 3 to jump to the Gem/Gold tab.
    /// </summary>
    public Button[] btnOpenTabShop;
    public GameObject[] shopTabs;

    

    /// <summary>
    /// OpenPopupNotEnough rewrites these texts and the shop button's listener on every call.
    /// </summary>
    [Header("Popup Not Enough")] 
    public Popup popupNotEnough;
    public TextMeshProUGUI txtTitlePopupNotEnough;
    public TextMeshProUGUI txtDescriptionPopupNotEnough;
    public Button btnOpenShopNot;

    [Header("Offer")] 
    public UIOffer[] uiOffers;
    /// <summary>
    /// Holds one action per uiOffers slot, rebuilt by GetInfoOffer. Button listeners call through
    /// the array at click time, so SetSoldOffer can swap in a sold-state action. A slot whose offer
    /// is hidden stays null.
    /// </summary>
    [HideInInspector] public Action[] cacheFunctionShowPopupOffer;
    
    [Header("Container - Supply - Ads")]
    public GameObject btnWatchClaimContainerInPopup;
    public Popup popupContainerAds;
    /// <summary>
    /// Rows are compared with ShopHandler's current ads index: rows below it are done, the matching
    /// row runs its clock, and rows above it are waiting.
    /// </summary>
    public ContainerSupplyAds[] containerSupplyAds;
    
    [Header("Container - Supply")]
    public TextMeshProUGUI[] txtPriceContainerSupplys;
    public Button[] btnOpenPopupContainerSupplys;
    public TextMeshProUGUI[] txtPricePopupContainerSupplys;
    public Popup[] popupContainerSupplys;
    /// <summary>
    /// Number of gem-bought container rows filled by SetupInfoContainerSupply. It also bounds the
    /// ads index in OnBuyComboCompleted before a clock is reset.
    /// </summary>
    private const int maxContainerSupply = 3;

    [Header("Module")] 
    public ClockCountToNextDay clockTimerModule;
    public TextMeshProUGUI txtTimerModule;
    /// <summary>
    /// Each array needs at least as many entries as the matching ShopHandler module dictionary,
    /// because GetPriceModule walks the dictionary by position.
    /// </summary>
    public ItemShopModule[] itemShopAircraftModules;
    public ItemShopModule[] itemShopWingmanModules;
    public ItemShopModule[] itemShopDeiviceModules;
    
    
    [Header("Money")]
    public ParticleBoxMoney[] boxShopGems;
    public ParticleBoxMoney[] boxShopGolds;
    /// <summary>
    /// These gem arrays are indexed by the same row as txtPriceShopGemNormals, which sets the loop
    /// length in GetInfoShopMoney.
    /// </summary>
    public GameObject[] iconSaleGems;
    public TextMeshProUGUI[] txtValueShopGemNormals;
    public TextMeshProUGUI[] txtPriceShopGemNormals;
    public Button[] btnBuyGems;
    public TextMeshProUGUI[] txtValueShopGoldNormals;
    public TextMeshProUGUI[] txtPriceShopGoldNormals;
    public Button[] btnBuyGold;
    
    /// <summary>
    /// Every entry added is true, so only Count matters; the observer in GetRedDotNotify reacts to
    /// changes in it.
    /// </summary>
    private List<bool> conditionApplyRedDotNotify = new List<bool>();
    private CompositeDisposable disposableRedDot = new CompositeDisposable();
    /// <summary>
    /// Equals the number of RedDotNotifyTab values, so the flag loops cover every tab.
    /// </summary>
    private int maxTypeRedDotNotifyTab = 4;

    /// <summary>
    /// Runs when a tab is opened. The Container flag is skipped here and is cleared only in
    /// OnBuyComboCompleted. For another tab whose flag is 1, the flag is set to 0 and one entry is
    /// dropped, so the observer sees the lower Count. Example: Module flagged with Count 2 drops to
    /// Count 1, and the navigation dot stays on.
    /// </summary>
    private void OnClickDeactiveTabRedDotNotify(RedDotNotifyTab tab)
    {
        if (tab == RedDotNotifyTab.RedDotContainer)
        {
            return;
        }
        if (PlayerPrefs.GetInt(tab.ToString(), 0) == 1)
        {
            PlayerPrefs.SetInt(tab.ToString(), 0);
            if (conditionApplyRedDotNotify.Count > 0)
            {
                conditionApplyRedDotNotify.RemoveAt(0);
            }
        }
    }
    public enum RedDotNotifyTab
    {
        RedDotOffer,
        RedDotContainer,
        RedDotModule,
        RedDotGemGold
    }

    /// <summary>
    /// Only writes the flag. The dot appears the next time GetRedDotNotify runs, which happens
    /// after a tab is filled.
    /// </summary>
    public static void ActiveRedDotNotifyTabShop(RedDotNotifyTab tab)
    {
        PlayerPrefs.SetInt(tab.ToString(), 1);
    }

    #endregion

    private void Start()
    {
        StartCoroutine(IESetupPanelShop());
    }

    /// <summary>
    /// Listeners are added once here, unlike the tab-fill methods, which remove them before adding
    /// again.
    /// </summary>
    private IEnumerator IESetupPanelShop()
    {
        btnClosePanelShop.onClick.AddListener((() =>
        {
            Back();
        }));
        
        for (int i = 0; i < btnOpenTabShop.Length; ++i)
        {
            // Copies the loop counter, because a C# for-loop variable is shared across iterations
            // and every closure would otherwise see the final value.
            var index = i;
            btnOpenTabShop[index].onClick.AddListener(() =>
            {
                OnlickOpenTabShop(index);
                OnClickDeactiveTabRedDotNotify((RedDotNotifyTab)index);
            });
        }

        // Waits one frame before cloning the particles.
        yield return null;

        var capacity = boxShopGems.Length;

        for (int i = 0; i < capacity; ++i)
        {
            Vector3 position = boxShopGems[i].particle.anchoredPosition3D;
            // SetParent with one argument keeps the world position, so scale and anchored position
            // are reset afterwards to match the original's local layout.
            RectTransform cacheObj = Instantiate(boxShopGems[i].particle);
            cacheObj.SetParent(boxShopGems[i].boxShop);
            cacheObj.localScale = Vector3.one;
            cacheObj.anchoredPosition3D = position;
        }
        
        for (int i = 0; i < boxShopGolds.Length; ++i)
        {
            Vector3 position = boxShopGolds[i].particle.anchoredPosition3D;
            RectTransform cacheObj = Instantiate(boxShopGolds[i].particle);
            cacheObj.SetParent(boxShopGolds[i].boxShop);
            cacheObj.localScale = Vector3.one;
            cacheObj.anchoredPosition3D = position;
        }
    }

    /// <summary>
    /// Paired with OnDisable, so the handlers run only while the panel is enabled.
    /// ShopHandler.Instance must exist at both points.
    /// </summary>
    private void OnEnable()
    {
        ShopHandler.Instance.OnBuyComboCompleted += OnBuyComboCompleted;
        ShopHandler.Instance.OnResetShopAds += OnResetShopAds;
        ShopHandler.Instance.OnResetShopModule += OnResetShopModule;
        ShopHandler.Instance.OnBuyShopGemSaleOff += OnBuyShopGemSaleOff;
    }

    /// <summary>
    /// Refills the Gem/Gold tab after a sale purchase, so the sale row can revert to its normal
    /// price.
    /// </summary>
    private void OnBuyShopGemSaleOff()
    {
        GetInfoShopMoney();
    }

    private void OnDisable()
    {
        ShopHandler.Instance.OnBuyComboCompleted -= OnBuyComboCompleted;
        ShopHandler.Instance.OnResetShopAds -= OnResetShopAds;
        ShopHandler.Instance.OnResetShopModule -= OnResetShopModule;
        ShopHandler.Instance.OnBuyShopGemSaleOff -= OnBuyShopGemSaleOff;
    }

    /// <summary>
    /// Rebuilds the red-dot count from scratch. The first loop adds at most one entry, for the
    /// current ads row, and only if its countdown is complete. The second loop adds one entry per
    /// tab whose flag is 1. Example: a ready ads row plus a flagged Offer tab gives Count 2. The
    /// previous observer is disposed through Clear before a new one is added.
    /// </summary>
    private void GetRedDotNotify()
    {
        conditionApplyRedDotNotify.Clear();
        disposableRedDot.Clear();
        for (int i = 0; i < containerSupplyAds.Length; ++i)
        {
            if (i != ShopHandler.Instance.GetCurrentShopAdsIndex())
            {
                continue;
            }
            
            if (!containerSupplyAds[i].clockContainer.IsCompleteCountDownTime())
            {
                continue;
            }
            
            conditionApplyRedDotNotify.Add(true);
            break;
        }
        for (int j = 0; j < maxTypeRedDotNotifyTab; ++j)
        {
            // GetInt without a default returns 0 for a missing key, so a tab that was never
            // flagged adds nothing.
            if (PlayerPrefs.GetInt(((RedDotNotifyTab)j).ToString()) != 1) continue;
            conditionApplyRedDotNotify.Add(true);
        }

        // UniRx's ObserveEveryValueChanged polls Count each frame and emits the current value and
        // later changes. Tab dots follow the PlayerPrefs flags alone, while the navigation dot
        // follows Count, so a ready ads row alone can light it.
        this.ObserveEveryValueChanged(x => x.conditionApplyRedDotNotify.Count)
            .Subscribe((count) =>{
                for (int i = 0; i < maxTypeRedDotNotifyTab; ++i)
                {
                    if (PlayerPrefs.GetInt(((RedDotNotifyTab)i).ToString()) == 0)
                    {
                        redDotNotifyTabShops[i].SetActive(false);
                    }
                    else
                    {
                        redDotNotifyTabShops[i].SetActive(true);
                    }
                }
                if (count > 0)
                {
                    NavigationTabMenu.Instance.redDots[0].SetActive(true);
                }
                else
                {
                    NavigationTabMenu.Instance.redDots[0].SetActive(false);
                }
            }).AddTo(disposableRedDot);
    }

    /// <summary>
    /// Activates only the root that matches indexTab; an index with no matching root hides all of
    /// them. It then fills the tab on the coroutine.
    /// </summary>
    private void OnlickOpenTabShop(int indexTab)
    {
        for (int i = 0; i < shopTabs.Length; ++i)
        {
            if (i == indexTab)
            {
                shopTabs[i].SetActive(true);
            }
            else
            {
                shopTabs[i].SetActive(false);
            }
        }

        StartCoroutine(IEGetInfoShop(indexTab));
    }

    /// <summary>
    /// Indices outside 0 to 3 fill nothing, but the red dots are still rebuilt afterwards.
    /// </summary>
    private IEnumerator IEGetInfoShop(int indexTab)
    {
        yield return new WaitForEndOfFrame();
        switch (indexTab)
        {
            case 0: //Offer
                GetInfoOffer();
                break;
            case 1: //Container 
                SetupInfoContainerSupply();
                break;
            case 2: //Module
                GetInfoShopModule();
                break;
            case 3: //Gem Gold
                GetInfoShopMoney();
                break;
        }
        GetRedDotNotify();
    }

    /// <summary>
    /// Entry point for other code: it syncs the navigation highlight, then follows the same path as
    /// a tab button click.
    /// </summary>
    public void ForceOpenTabShop(int indexTab)
    {
        navTabSelect.OpenNavTab(indexTab);
        OnlickOpenTabShop(indexTab);
        OnClickDeactiveTabRedDotNotify((RedDotNotifyTab) indexTab);
    }

    #region Offer

    /// <summary>
    /// Slots 0 to 3 are fixed, so uiOffers needs at least four entries. In each branch the price
    /// button's parent is hidden or shown, prices are written, the slot's action is stored, and
    /// btnOpenPopup is rebound. A popup's success callback marks the slot sold.
    /// </summary>
    private void GetInfoOffer()
    {
        cacheFunctionShowPopupOffer = new Action[uiOffers.Length];
        
        //Offer Starter Pack
        var indexOfferStarterPack = 0;
        var uiStarterPack = uiOffers[indexOfferStarterPack];
        var offerStarterPack = ShopHandler.Instance.GetOfferInfo(OfferKind.StarterPack);
        
        // A bought starter pack hides its entry entirely instead of showing the sold state.
        if (offerStarterPack.state == OfferPackageState.Bought)
        {
            uiStarterPack.btnPriceOffer.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            uiStarterPack.btnPriceOffer.transform.parent.gameObject.SetActive(true);
            uiStarterPack.btnPriceOffer.interactable = true;
            uiStarterPack.txtPriceOriginal.SetText(offerStarterPack.GetPrice());
            uiStarterPack.txtPriceSale.SetText(offerStarterPack.GetSalePrice());
            uiStarterPack.btnOpenPopup.onClick.RemoveAllListeners();
            // The closure captures offerStarterPack and reads its prices again when the popup
            // opens.
            cacheFunctionShowPopupOffer[indexOfferStarterPack] = (() =>
            {
                UIOfferManager.Instance.ShowPopupStarterPack(offerStarterPack.GetPrice(),
                    offerStarterPack.GetSalePrice(), false, () =>
                    {
                        SetSoldOffer(indexOfferStarterPack);
                        uiStarterPack.btnPriceOffer.transform.parent.gameObject.SetActive(false);
                    });
            });
            
            uiStarterPack.btnOpenPopup.onClick.AddListener((() =>
            {
                cacheFunctionShowPopupOffer[indexOfferStarterPack]();
            }));
            
        }
        
        //Offer Christmas Event
        var indexOfferChristmasEvent = 1;
        var uiOfferEventChristmas = uiOffers[indexOfferChristmasEvent];
        // For this slot, visibility depends only on whether an offer object exists; no prices are
        // written. SetSoldOffer has no popup branch for index 1.
        if (XmasEventManager.Instance.GetOffer() == null)
        {
            uiOfferEventChristmas.btnPriceOffer.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            uiOfferEventChristmas.btnPriceOffer.transform.parent.gameObject.SetActive(true);
            uiOfferEventChristmas.btnOpenPopup.onClick.RemoveAllListeners();
            cacheFunctionShowPopupOffer[indexOfferChristmasEvent] = (() =>
            {
                UIOfferManager.Instance.ShowPopupOfferEventMerryChristmas();
            });
            
            uiOfferEventChristmas.btnOpenPopup.onClick.AddListener((() =>
            {
                cacheFunctionShowPopupOffer[indexOfferChristmasEvent]();
            }));
        }
        
        //Offer Premium Pack
        var indexOfferPremiumPack = 2;
        var uiOfferPremium = uiOffers[indexOfferPremiumPack];
        // An active subscription keeps the entry visible in the sold state, unlike the starter and
        // supply packs, which hide theirs after purchase.
        if (SubscriptionOfferWrapper.IsInSubscription("PremiumStatusSubscription"))
        {
            //Set Active Status Sold
            SetSoldOffer(indexOfferPremiumPack);
            uiOfferPremium.btnPriceOffer.transform.parent.gameObject.SetActive(true);
        } else {
            uiOfferPremium.btnPriceOffer.transform.parent.gameObject.SetActive(true);
            uiOfferPremium.btnPriceOffer.interactable = true;
            uiOfferPremium.txtPriceOriginal.SetText(SubscriptionOfferWrapper.GetPrice(OfferKind.PremiumStatus));
            uiOfferPremium.txtPriceSale.SetText(SubscriptionOfferWrapper.GetSalePrice(OfferKind.PremiumStatus));
            uiOfferPremium.btnOpenPopup.onClick.RemoveAllListeners();
            cacheFunctionShowPopupOffer[indexOfferPremiumPack] = (() =>
            {
                UIOfferManager.Instance.ShowPopupOfferPremium(SubscriptionOfferWrapper.GetPrice(OfferKind.PremiumStatus),
                    SubscriptionOfferWrapper.GetSalePrice(OfferKind.PremiumStatus), false, () =>
                    {
                        SetSoldOffer(indexOfferPremiumPack);
                    });
            });
            
            uiOfferPremium.btnOpenPopup.onClick.AddListener((() =>
            {
                cacheFunctionShowPopupOffer[indexOfferPremiumPack]();
            }));
        }
        
        //Offer Supply Pack
        var indexOfferSupplyPack = 3;
        var uiSupplyPack = uiOffers[indexOfferSupplyPack];
        // The offer kind comes from casting currentIndexOfGem to OfferKind. Its name is the sheet
        // key whose productID and productIDSale supply the two localized prices.
        if (!SupplyOfferMechanim.IsShowSupplyPack())
        {
            uiSupplyPack.btnPriceOffer.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            uiSupplyPack.btnPriceOffer.transform.parent.gameObject.SetActive(true);
            var shopOfferInfo =
                ShopOfferInitInfoSheet.Get(((OfferKind) SupplyOfferMechanim.GetSupplyOffer().currentIndexOfGem)
                    .ToString());
            uiSupplyPack.btnPriceOffer.interactable = true;
            uiSupplyPack.txtPriceOriginal.SetText(IAPController.Instance.GetLocalizePrice(shopOfferInfo.productID));
            uiSupplyPack.txtPriceSale.SetText(IAPController.Instance.GetLocalizePrice(shopOfferInfo.productIDSale));
            uiSupplyPack.btnOpenPopup.onClick.RemoveAllListeners();
            cacheFunctionShowPopupOffer[indexOfferSupplyPack] = (() =>
            {
                UIOfferManager.Instance.ShowPopupOfferSupplyPack(
                    IAPController.Instance.GetLocalizePrice(shopOfferInfo.productID),
                    IAPController.Instance.GetLocalizePrice(shopOfferInfo.productIDSale), false, () =>
                    {
                        SetSoldOffer(indexOfferSupplyPack);
                        uiSupplyPack.btnPriceOffer.transform.parent.gameObject.SetActive(false);
                    });
            });
            
            uiSupplyPack.btnOpenPopup.onClick.AddListener((() =>
            {
                cacheFunctionShowPopupOffer[indexOfferSupplyPack]();
            }));
        }
    }

    /// <summary>
    /// Disables the price button, writes emptyString and soldString to the labels, and replaces the
    /// cached action with a read-only popup (isSold true, no callback) for slots 0, 2 and 3. For
    /// any other index the new action does nothing. The button is rebound, so it does not depend on
    /// listeners added earlier.
    /// </summary>
    private void SetSoldOffer(int indexUIOffer)
    {
        uiOffers[indexUIOffer].btnPriceOffer.interactable = false;
        uiOffers[indexUIOffer].txtPriceOriginal.SetText(emptyString);
        uiOffers[indexUIOffer].txtPriceSale.SetText(soldString);
        cacheFunctionShowPopupOffer[indexUIOffer] = (() =>
        {
            if (indexUIOffer == 0) // Starter Pack
            {
                UIOfferManager.Instance.ShowPopupStarterPack(emptyString, soldString, true, null);
            }else if (indexUIOffer == 2) // Premium Pack 
            {
                UIOfferManager.Instance.ShowPopupOfferPremium(emptyString, soldString, true, null);
            }else if (indexUIOffer == 3) // Supply Pack
            {
                UIOfferManager.Instance.ShowPopupOfferSupplyPack(emptyString, soldString, true, null);
            }
        });
        
        uiOffers[indexUIOffer].btnOpenPopup.onClick.RemoveAllListeners();
        uiOffers[indexUIOffer].btnOpenPopup.onClick.AddListener((() =>
        {
            cacheFunctionShowPopupOffer[indexUIOffer]();
        }));
    }

    /// <summary>
    /// One entry per offer slot. The parent of btnPriceOffer is the object that GetInfoOffer shows
    /// or hides.
    /// </summary>
    [Serializable]
    public class UIOffer
    {
        public string nameOffer;
        public Button btnPriceOffer;
        public Button btnOpenPopup;
        public TextMeshProUGUI txtPriceOriginal;
        public TextMeshProUGUI txtPriceSale;
    }

    #endregion

    #region Container Supply Package

    /// <summary>
    /// The tutorial branch runs only while the key holds 1. Setting it to 2 means the tutorial
    /// target moves to the first container button once. Each ads row's button then opens the ads
    /// popup, row prices are set, and CheckAdsContainersState marks the rows.
    /// </summary>
    private void SetupInfoContainerSupply()
    {
        //Check TutorialLevel 1 - Before Tutorial Step 4
        if (1 == PlayerPrefs.GetInt("1945_TUTORIAL_4", 0))
        {
            PlayerPrefs.SetInt("1945_TUTORIAL_4", 2);
            TutorialSystem.Instance.ForceChangeTargetDynamic(btnOpenPopupContainerSupplys[0]);
        }
        
        for (int i = 0; i < containerSupplyAds.Length; ++i)
        {
            var index = i;

            containerSupplyAds[index].clockContainer.OnCompleteCountDownTime += OnCompleteCountDownTime;
            containerSupplyAds[index].btnOpenContainerSupplyAds.onClick.RemoveAllListeners();
            containerSupplyAds[index].btnOpenContainerSupplyAds.onClick.AddListener((() =>
            {
                ZUIManager.Instance.OpenPopup(popupContainerAds);
                // The popup opens for every row, but the claim button appears only for the current
                // row once its countdown has finished.
                if (index == ShopHandler.Instance.GetCurrentShopAdsIndex() &&
                    containerSupplyAds[index].clockContainer.IsCompleteCountDownTime())
                {
                    btnWatchClaimContainerInPopup.SetActive(true);
                }
                else
                {
                    btnWatchClaimContainerInPopup.SetActive(false);
                }
            }));
        }


        CheckAdsContainersState();

        for (int i = 0; i < maxContainerSupply; ++i)
        {
            var index = i;
            // Takes the first maxContainerSupply entries of the combo list by position, so that
            // list needs at least three items.
            ItemComboInShop itemInfo = ShopHandler.Instance.GetListComboInShop()[index];
            btnOpenPopupContainerSupplys[index].onClick.RemoveAllListeners();
            btnOpenPopupContainerSupplys[index].onClick.AddListener((() =>
            {
                ZUIManager.Instance.OpenPopup(popupContainerSupplys[index]);
            }));
            
            // Sprite 3 is the same icon that OpenPopupNotEnough shows for gems.
            txtPriceContainerSupplys[index].SetText("{0} <sprite=3>",itemInfo.GemToBuy);
            txtPricePopupContainerSupplys[index].SetText("{0} <sprite=3>", itemInfo.GemToBuy);
        }
    }
    
    /// <summary>
    /// The container popup's buy button: the row's container for its gems, then opened in the
    /// container popup. Too few gems only opens the not-enough popup.
    /// </summary>
    public void BuyContainerSupply(int index)
    {
        if (!ShopHandler.Instance.BuyCombo(index))
        {
            // numberBack -1 makes the not-enough popup's button do a single Back instead of
            // jumping to the Gem/Gold tab.
            OpenPopupNotEnough(GameUnit.Gem, -1);
            return;
        }
        OpenContainerInPopup(index);
    }

    /// <summary>
    /// btnWatchClaimContainerInPopup: after a rewarded video, the day's ads container (row 3).
    /// </summary>
    public void WatchClaimContainerAds()
    {
        // The claim runs only inside the rewarded-ad callback. If BuyComboAds fails, the claim
        // button stays visible.
        IronSourceManager.Instance.ShowRewardedAds(() =>
        {
            if (ShopHandler.Instance.BuyComboAds())
            {
                btnWatchClaimContainerInPopup.SetActive(false);
                OpenContainerInPopup(3);
            }
        });
    }

    /// <summary>
    /// Opens the popup by name and then reads CurActivePopup, so that popup must carry
    /// PopupReceiveRewardContainer and become the active one.
    /// </summary>
    private void OpenContainerInPopup(int index)
    {
        ZUIManager.Instance.OpenPopup("Popup_UIPanelOpenShopContainer");
        ZUIManager.Instance.CurActivePopup.GetComponent<PopupReceiveRewardContainer>().ForceOpenShop(index, 1);
    }

    private void OnResetShopAds()
    {
        CheckAdsContainersState();
    }

    /// <summary>
    /// Does nothing unless the Container tab is active, so rows are marked when
    /// SetupInfoContainerSupply or a later reset calls it. Every clock is disabled first so that
    /// only the current row's clock runs. Example: current index 1 with three rows gives row 0 Done
    /// and open, row 1 ticking, and row 2 Waiting and closed. An index at or past the row count
    /// marks every row Done.
    /// </summary>
    private void CheckAdsContainersState()
    {
        if (!shopTabs[1].activeInHierarchy)
        {
            return;
        }

        for (int i = 0; i < containerSupplyAds.Length; ++i)
        {
            var currentShopAdsIndex = ShopHandler.Instance.GetCurrentShopAdsIndex();
            containerSupplyAds[i].clockContainer.enabled = false;
            
            if (i < currentShopAdsIndex)
            {
                containerSupplyAds[i].txtTimerContainerSupplyAds.SetText("Done");
                containerSupplyAds[i].iconContainer.AnimationState.SetAnimation(0, "open_idle", false);
            }
            else if (i == currentShopAdsIndex)
            {
                containerSupplyAds[i].clockContainer.enabled = true;
            }
            else
            {
                containerSupplyAds[i].txtTimerContainerSupplyAds.SetText("Waiting");
                containerSupplyAds[i].iconContainer.AnimationState.SetAnimation(0, "close_idle", false);
            }
        }
    }

    /// <summary>
    /// Handles only combo 3, the ads container. It resets the clock of the row that the handler now
    /// reports as current, re-marks all rows and clears the Container flag.
    /// </summary>
    private void OnBuyComboCompleted(int index)
    {
        //IDRewardPack - index = 3
        if (index == 3)
        {
            Debug.Log("Open Complete Ads Container");
            var currentShopAdsIndex = ShopHandler.Instance.GetCurrentShopAdsIndex();
            if (currentShopAdsIndex < maxContainerSupply)
            {
                containerSupplyAds[currentShopAdsIndex].clockContainer.ResetTime();
            }
            CheckAdsContainersState();
            PlayerPrefs.SetInt(RedDotNotifyTab.RedDotContainer.ToString(), 0);
            if (conditionApplyRedDotNotify.Count > 1)
            {
                conditionApplyRedDotNotify.Remove(true);
                conditionApplyRedDotNotify.Remove(true);
            }
        }
    }

    /// <summary>
    /// Always marks the row that is current at that moment as Ready with a looping shake animation,
    /// whichever row's clock raised the event.
    /// </summary>
    private void OnCompleteCountDownTime()
    {
        var currentShopAdsIndex = ShopHandler.Instance.GetCurrentShopAdsIndex();
        containerSupplyAds[currentShopAdsIndex].txtTimerContainerSupplyAds.SetText("Ready");
        containerSupplyAds[currentShopAdsIndex].iconContainer.AnimationState.SetAnimation(0, "shake_idle1", true);
    }
    
    /// <summary>
    /// One ads row: the button that opens the ads popup, its animated container, its status text
    /// and its hourly clock.
    /// </summary>
    [Serializable]
    public class ContainerSupplyAds
    {
        public Button btnOpenContainerSupplyAds;
        public SkeletonGraphic iconContainer;
        public TextMeshProUGUI txtTimerContainerSupplyAds;
        public ClockCountToNextHours clockContainer;
    }

    #endregion


    #region Module

    /// <summary>
    /// Sets the static label text, then fills all three module lists.
    /// </summary>
    private void GetInfoShopModule()
    {
        txtTimerModule.SetText("Reset in ");
        GetPriceModule();
    }

    /// <summary>
    /// On the module reset event, refreshes prices and items before restarting the countdown.
    /// </summary>
    private void OnResetShopModule()
    {
        GetPriceModule();
        clockTimerModule.ResetTime();
    }

    /// <summary>
    /// Runs three identical passes, for aircraft, wingman and device modules. The counter i maps
    /// dictionary enumeration order to UI slots. For each item it sets the icon, the info button,
    /// the amount and the buy button. A bought item shows Sold with its button disabled; otherwise
    /// a successful gold purchase marks it Sold locally.
    /// </summary>
    private void GetPriceModule()
    {
        var i = 0;
        var dictAircraftModule = ShopHandler.Instance.listItemModuleAircraftInShop;
        foreach (var item in dictAircraftModule)
        {
            ItemShopModule ui = itemShopAircraftModules[i];
            ui.imgIconItem.sprite =
                PersistentHumbleSingleton<ResourceChapter>.Instance.iconAircraftKinds[(int)item.Key];
            ui.imgIconItem.SetNativeSize();
            // SetNativeSize resets the size first, so doubling it again on each refill does not
            // grow the icon.
            ui.imgIconItem.rectTransform.sizeDelta *= 2;
            Button btnInfoItem = ui.imgIconItem.GetComponent<Button>();
            btnInfoItem.onClick.RemoveAllListeners();
            btnInfoItem.onClick.AddListener((() =>
            {
                UIPopupInfoMini.ForceOpen();
                // C# gives each foreach iteration its own item, so every listener keeps its own
                // key.
                UIPopupInfoMini.Instance.aircraftKind = item.Key;
                UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.XAircraftModule);
            }));
            
            ui.txtAmount.SetText("{0}", item.Value.NumberOfModule);
            ui.btnBuyItem.onClick.RemoveAllListeners();
            if (item.Value.IsBought)
            {
                ui.txtPrice.SetText("Sold");
                ui.btnBuyItem.interactable = false;
            }
            else
            {
                ui.txtPrice.SetText("{0} <sprite=2>", item.Value.GoldToBuy);
                ui.btnBuyItem.interactable = true;
                ui.btnBuyItem.onClick.AddListener(() =>
                {
                    if (ShopHandler.Instance.BuyModuleAircraft(item.Key))
                    {
                        ui.txtPrice.SetText("Sold");
                        ui.btnBuyItem.interactable = false;
                    }
                    else
                    {
                        //Not Enough
                        OpenPopupNotEnough(GameUnit.Money, 1);
                    }
                });
            }
            i++;
        }

        // The counter restarts because each module list has its own UI array.
        i = 0;
        var dictWingmanModule = ShopHandler.Instance.listItemModuleWingmanInShop;
        foreach (var item in dictWingmanModule)
        {
            ItemShopModule ui = itemShopWingmanModules[i];
            ui.imgIconItem.sprite =
                PersistentHumbleSingleton<ResourceChapter>.Instance.iconWingManKinds[(int
                    ) item.Key];
            ui.imgIconItem.SetNativeSize();
            ui.imgIconItem.rectTransform.sizeDelta *= 2;
            //Button Show Info 
            Button btnInfoItem = ui.imgIconItem.GetComponent<Button>();
            btnInfoItem.onClick.RemoveAllListeners();
            btnInfoItem.onClick.AddListener((() =>
            {
                UIPopupInfoMini.ForceOpen();
                UIPopupInfoMini.Instance.wingmanKind = item.Key;
                UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.XWingmanModule);
            }));
            
            ui.txtAmount.SetText("{0}", item.Value.NumberOfModule);
            ui.btnBuyItem.onClick.RemoveAllListeners();
            if (item.Value.IsBought)
            {
                ui.txtPrice.SetText("Sold");
                ui.btnBuyItem.interactable = false;
            }
            else
            {
                ui.txtPrice.SetText("{0} <sprite=2>", item.Value.GoldToBuy);
                ui.btnBuyItem.interactable = true;
                ui.btnBuyItem.onClick.AddListener(() =>
                {
                    if (ShopHandler.Instance.BuyModuleWingman(item.Key))
                    {
                        ui.txtPrice.SetText("Sold");
                        ui.btnBuyItem.interactable = false;
                    }
                    else
                    {
                        //Not Enough
                        OpenPopupNotEnough(GameUnit.Money, 1);
                    }
                });
            }
            i++;
        }

        // Same pass as above, for device modules.
        i = 0;
        var dictDeiviceModule = ShopHandler.Instance.listItemModuleDeviceInShop;
        foreach (var item in dictDeiviceModule)
        {
            ItemShopModule ui = itemShopDeiviceModules[i];
            ui.imgIconItem.sprite =
                PersistentHumbleSingleton<ResourceChapter>.Instance.iconDeviceKinds[(int
                    ) item.Key];
            ui.imgIconItem.SetNativeSize();
            ui.imgIconItem.rectTransform.sizeDelta *= 2;
            //Button Show Info 
            Button btnInfoItem = ui.imgIconItem.GetComponent<Button>();
            btnInfoItem.onClick.RemoveAllListeners();
            btnInfoItem.onClick.AddListener((() =>
            {
                UIPopupInfoMini.ForceOpen();
                UIPopupInfoMini.Instance.deviceKind = item.Key;
                UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.XDeviceModule);
            }));
            ui.txtAmount.SetText("{0}", item.Value.NumberOfModule);
            ui.btnBuyItem.onClick.RemoveAllListeners();
            if (item.Value.IsBought)
            {
                ui.txtPrice.SetText("Sold");
                ui.btnBuyItem.interactable = false;
            }
            else
            {
                ui.txtPrice.SetText("{0} <sprite=2>", item.Value.GoldToBuy);
                ui.btnBuyItem.interactable = true;
                ui.btnBuyItem.onClick.AddListener(() =>
                {
                    if (ShopHandler.Instance.BuyModuleDevice(item.Key))
                    {
                        ui.txtPrice.SetText("Sold");
                        ui.btnBuyItem.interactable = false;
                    }
                    else
                    {
                        //Not Enough
                        OpenPopupNotEnough(GameUnit.Money, 1);
                    }
                });
            }
            i++;
        }
    }

    #endregion
    
    #region Money

    /// <summary>
    /// Pairs a money box with the particle that IESetupPanelShop clones into it.
    /// </summary>
    [Serializable]
    public class ParticleBoxMoney
    {
        public RectTransform boxShop;
        public RectTransform particle;
    }

    /// <summary>
    /// Gem rows come from ShopWrapper by position. The row whose index equals currentIndexOfGem
    /// shows the sale package price, the sale icon and BuyGemSale, unless it was bought on the
    /// current date. Every other row uses the normal package and BuyGem. Example: index 2 not yet
    /// bought puts row 2 on sale; with boughtOnCurrentDate set, every row shows normal prices.
    /// </summary>
    private void GetInfoShopMoney()
    {
        int capacityGem = txtPriceShopGemNormals.Length;
        var gemSaleOff = ShopGemSaleOffMechanim.GetCurrentGemSaleOff();
        int currentIndexOfGem = gemSaleOff.currentIndexOfGem;
        
        for (int i = 0; i < capacityGem; ++i)
        {
            var index = i;
            ItemGemInShop itemGemIn = ShopWrapper.GetListItemGemInShop()[index];
            txtValueShopGemNormals[index].SetText("{0}", itemGemIn.Gem);

            if (!gemSaleOff.boughtOnCurrentDate && currentIndexOfGem == index)
            {
                txtPriceShopGemNormals[index].SetText(IAPController.Instance.GetLocalizePrice(ShopGemSheet.Get(index).packageNameSaleOff));
                btnBuyGems[index].onClick.RemoveAllListeners();
                btnBuyGems[index].onClick.AddListener(() =>
                {
                    // The handler receives the button's world position, and the callback spawns
                    // the gem animation at the position it is given.
                    ShopHandler.Instance.BuyGemSale(index, btnBuyGems[index].transform.position, delegate(Vector3 vector3)
                    {
                         AnimationSpawnItemUI.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGem, vector3);
                    });
                });
                iconSaleGems[index].SetActive(true);
            }
            else
            {
                txtPriceShopGemNormals[index].SetText(IAPController.Instance.GetLocalizePrice(ShopGemSheet.Get(index).packageName));
                btnBuyGems[index].onClick.RemoveAllListeners();
                btnBuyGems[index].onClick.AddListener((() =>
                {
                    ShopHandler.Instance.BuyGem(index, btnBuyGems[index].transform.position, delegate(Vector3 vector3)
                    {
                        AnimationSpawnItemUI.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGem, vector3);
                    });
                }));
                iconSaleGems[index].SetActive(false);
            }
        }


        // Gold rows exchange gems for gold through BuyGold. Success spawns gold at the button, and
        // failure opens the gem not-enough popup with a single Back.
        var capacityGold = txtPriceShopGoldNormals.Length;

        for (int i = 0; i < capacityGold; ++i)
        {
            var index = i;
            ItemExchangeGemToGold itemExchange = ShopWrapper.GetListItemExchangeGemToGold()[index];
            txtValueShopGoldNormals[index].SetText("{0}", itemExchange.Gold);
            txtPriceShopGoldNormals[index].SetText("{0} <sprite=3>", itemExchange.Gem);
            btnBuyGold[index].onClick.RemoveAllListeners();
            btnBuyGold[index].onClick.AddListener((() =>
            {
                if (ShopHandler.Instance.BuyGold(index))
                {
                    AnimationSpawnItemUI.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGold,btnBuyGold[index].transform.position);
                }
                else
                {
                    OpenPopupNotEnough(GameUnit.Gem, -1);
                }
            }));
        }
    }

    #endregion

    #region Menu

    public void Back()
    {
        // Delegates to the popup manager's back navigation; the close button uses this path.
        ZUIManager.Instance.Back();
    }

    public void BlockUIMenuManager(bool isActive)
    {
        // Passes the flag on to the menu manager's scroll blocking.
        UIMenuManager.Instance.BlockScrollMenu(isActive);
    }

    /// <summary>
    /// Opens the popup before writing its texts. A unit other than Money or Gem keeps the previous
    /// texts. The rebound button makes numberBack Back calls and invokes tab button 3 when
    /// numberBack is above 0, which also clears the Gem/Gold flag. Otherwise it makes a single
    /// Back.
    /// </summary>
    public void OpenPopupNotEnough(GameUnit gameUnit, int numberBack)
    {
        ZUIManager.Instance.OpenPopup(popupNotEnough);
        if (gameUnit == GameUnit.Money)
        {
            var title_description = "Not enough gold";
            txtTitlePopupNotEnough.SetText(title_description);
            txtDescriptionPopupNotEnough.SetText(title_description + " <sprite=2>");
        }
        else
        if (gameUnit == GameUnit.Gem)
        {
            var title_description = "Not enough gem";
            txtTitlePopupNotEnough.SetText(title_description);
            txtDescriptionPopupNotEnough.SetText(title_description + " <sprite=3>");
        }

        btnOpenShopNot.onClick.RemoveAllListeners();
        btnOpenShopNot.onClick.AddListener(() =>
        {
            //Open Shop Gem Gold
            if (numberBack > 0)
            {
                for (int i = 0; i < numberBack; ++i)
                {
                    ZUIManager.Instance.Back();
                }
                btnOpenTabShop[3].onClick.Invoke();
            }
            else
            {
                ZUIManager.Instance.Back();
            }
        });
    }

    /// <summary>
    /// Does nothing unless the upgrade UI is active. It refreshes the first list-view entry for
    /// aircraft, wingmen and devices, then runs the promote slider callback if one is set.
    /// </summary>
    public void UpdateInfoUpgrade()
    {
        if (UIMenuManager.Instance.uiUpgrade.gameObject.activeInHierarchy)
        {
            UISlotUpgrade uiSlotUpgrade = UIMenuManager.Instance.uiUpgrade.GetComponent<UISlotUpgrade>();
            if (uiSlotUpgrade != null)
            {
                if (uiSlotUpgrade.uiSelectAircraftManager.uiListViewDetailAircrafts.Length > 1)
                {
                    uiSlotUpgrade.uiSelectAircraftManager.uiListViewDetailAircrafts[0].SetupUIGlobal();
                }
                if (uiSlotUpgrade.uiSelectWingmanManager.uiListViewDetailWingmans.Length > 1)
                {
                    uiSlotUpgrade.uiSelectWingmanManager.uiListViewDetailWingmans[0].SetupUIGlobal();
                }
                if (uiSlotUpgrade.uiSelectDeviceManager.uiListViewDetailDevices.Length > 1)
                {
                    uiSlotUpgrade.uiSelectDeviceManager.uiListViewDetailDevices[0].SetupUIGlobal();
                }
            }

            if (UIPromote.cacheRefreshSliderModule != null)
            {
                UIPromote.cacheRefreshSliderModule();
            }
        }
    }
    
    #endregion
}
