/*
 * Runs the aircraft upgrade screen: a looping list of ItemSlotAircraft rows over the sorted
 * aircraft, plus a three-page ScrollSnapWrap of ItemAircraftWrap detail pages cloned from one
 * template. Open builds everything the first time; later calls rebuild the cache, redraw the shown
 * rows and reset the pages. indexSelectAircraft comes from the aircraft being tried, else from the
 * one held by the current slot. A row tap goes through OnClickSelectAircraft, which fills the
 * centred page and moves the cursor, while clickItem keeps the following ResetDetailAircraft from
 * moving the cursor back.
 */
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UISelectAircraftManager : ScrollLoopManager
{
    [HideInInspector]    
    public int maxCountAircraft;   

    [HeaderAttribute("Upgrade Aircraft Manager")]
    public int indexSelectAircraft;
    
    [HideInInspector]
    public ItemAircraftWrap[] itemCraftWrap;

    [HideInInspector]
    public ItemSlotAircraft itemSelected;

    public UISlotUpgrade uiSlotUpgrade;

    public ScrollSnapExtension.ScrollSnapWrap scrollSnap;

    public ScrollRect scrollRectListViewAircraft;

    public Animator animatiorGlith;

    [HideInInspector]
    public List<ItemSlotAircraft> lstItemSlotAircraft;

    private bool isSetupSnapDone;

    private bool clickItem;
    [HideInInspector]
    public List<AircraftInfo> listAircraftInfoCache;
    [HideInInspector]
    public SlotInfo slotInfo;

    ////////////////////////////////////////////
    /////////Setup UI with Aircraft/////////////
    ////////////////////////////////////////////

    [HeaderAttribute("UI Scroll")]
    public RectTransform rootItemWrapTransform;
    public ItemAircraftWrap[] uiListViewDetailAircrafts;
    [HeaderAttribute("UI Info Global")]
    public TextMeshProUGUI txtNameAircraft;
    public TextMeshProUGUI txtValueInfo1, txtValueInfo2, txtValueInfo3, txtValueInfo4;
    public Button btnHelpInfoAircraft;
    public TextMeshProUGUI txtPreviewAttack;
    public Button btnPreviewAttack;
    void Awake()
    {
        itemCraftWrap = new ItemAircraftWrap[3];
        // Starting with empty caches means lstItemSlotAircraft and listAircraftInfoCache exist
        // before any row registers itself.
        RemoveCacheItemSlotSuperScroll();
        CloneItemWrap();
        // The event is static, so OnDestroy must remove this handler, or a destroyed screen would
        // still receive module changes.
        AircraftHandler.OnModuleAircraftChanged += OnModuleAircraftChanged;
    }

    void OnDestroy()
    {
        AircraftHandler.OnModuleAircraftChanged -= OnModuleAircraftChanged;
    }

    private void InitUIAircraftUpgrade()
    {
        listAircraftInfoCache = Singleton<AircraftHandler>.Instance.GetListAfterSort();
        totalItemCount = listAircraftInfoCache.Count;
        SetupScrollLoopView();

        maxCountAircraft = mListItemTotalCount;
        indexSelectAircraft = -1;
        // These listeners are added once, because this method runs only on the first Open.
        btnHelpInfoAircraft.onClick.AddListener(() => 
        {
            Singleton<PopupBounce>.Instance.SetContentPopupBounce("Info Detail Here !!!");
        });
        btnRankUnlockAircaft.onClick.AddListener(() => 
        {
            ZUIManager.Instance.OpenPopup("UI-Ranking");
        });
        RefreshUIItemWrap();
        scrollSnap.SetupSnap();
    }

    void OnModuleAircraftChanged(AircraftKind id, int numberModule)
    {
        txtCountModule.SetText("{0}", numberModule);
        txtCountGoldenModule.SetText("{0}", Singleton<GameUnitWrapper>.Instance.ModuleGoldenAircraft);
    }
    private bool isInitUIAircraftUpgrade;

    void Update()
    {
        scrollSnap.UpdateLerp();
    }

    //Get Index Air
    private void GetIndexOfAircraftHoldingInSlot()
    {
        // Order of choice: an aircraft being tried wins, then the aircraft held by the current
        // slot, and with none held the first aircraft in sorted order, index 0.
        slotInfo = Singleton<SlotHandler>.Instance.GetSlot(Singleton<SlotHandler>.Instance.CurrentSlot);
        if(PersistentSingleton<GameStatistic>.Instance.equipmentKind == TryEquipment.TryAircraft)
        {
            indexSelectAircraft = Singleton<AircraftHandler>.Instance.GetIndexOfAircraftOnListAfterSort(PersistentSingleton<GameStatistic>.Instance.kindOfModuleToTry);
        }else
        {
            if(slotInfo.aircraftHolding != null)
            {
                indexSelectAircraft = Singleton<AircraftHandler>.Instance.GetIndexOfAircraftOnListAfterSort((int)slotInfo.aircraftHolding);
            }else
            {
                indexSelectAircraft = 0;
            }
        }
    }

    private void CloneItemWrap()
    {
        // The inspector's first entry is only a template: three clones replace the whole array
        // under rootItemWrapTransform, and the template is hidden.
        ItemAircraftWrap itemDuplicate = uiListViewDetailAircrafts[0];
        uiListViewDetailAircrafts = new ItemAircraftWrap[3];
        for (int i = 0; i < 3; i++)
        {
            ItemAircraftWrap itemAircraftClone = GameObject.Instantiate(itemDuplicate);
            itemAircraftClone.gameObject.name = "Item Wrap " + i;
            itemAircraftClone.transform.SetParent(rootItemWrapTransform);
            itemAircraftClone.transform.localScale = Vector3.one;
            uiListViewDetailAircrafts[i] = itemAircraftClone;
        }
        itemDuplicate.gameObject.SetActive(false);
    }

    public void Open()
    {
        // The first Open builds the list; later Opens set normalizedPosition to (1, 1), which
        // scrolls a vertical ScrollRect back to its top.
        if(!isInitUIAircraftUpgrade)
        {
            isInitUIAircraftUpgrade = true;
            InitUIAircraftUpgrade();
        }else
        {
            scrollRectListViewAircraft.normalizedPosition = Vector2.one;
        }
        // This runs only after ResetDetailAircraft has set isSetupSnapDone. The caches are emptied
        // before the rows are redrawn so rows register again in lstItemSlotAircraft in the current
        // sort order.
        if(isSetupSnapDone == true)
        {
            clickItem = false;
            RemoveCacheItemSlotSuperScroll();
            listAircraftInfoCache = Singleton<AircraftHandler>.Instance.GetListAfterSort();
            mLoopListView.RefreshAllShownItem();
            RefreshUIItemWrap();
            for (int i = 0; i < 3; i++)
            {
                uiListViewDetailAircrafts[i].ActiveDelayResetIndexWrap();
            }
        }
    }

    private int tempIndexDefaultUIListView = -1;
    /// <summary>
    /// Clearing tempIndexDefaultUIListView lets the next tap on any row through, including the row
    /// tapped last.
    /// </summary>
    private void RemoveCacheItemSlotSuperScroll()
    {
        tempIndexDefaultUIListView = -1;
        lstItemSlotAircraft = new List<ItemSlotAircraft>();
        listAircraftInfoCache = new List<AircraftInfo>();
    }

    private void RefreshUIItemWrap()
    {
        GetIndexOfAircraftHoldingInSlot();
        // Only the page at the snap's CurrentIndex receives the selected aircraft; the cursor then
        // marks that aircraft's row.
        uiListViewDetailAircrafts[scrollSnap.CurrentIndex].tempIndexAircraft = indexSelectAircraft;
        uiListViewDetailAircrafts[scrollSnap.CurrentIndex].SetupUIGlobal();
        uiListViewDetailAircrafts[scrollSnap.CurrentIndex].SetupUISelf();
        ActiveCursorItemSlot(indexSelectAircraft);
    }
    /// <summary>
    /// Every page resets first. A reset that follows a tap leaves the cursor where the tap put it
    /// and clears clickItem; any later reset moves the cursor back to indexSelectAircraft. The
    /// first reset only sets isSetupSnapDone.
    /// </summary>
    public void ResetDetailAircraft()
    {
        foreach(ItemAircraftWrap itemAircraftWrap in uiListViewDetailAircrafts)
        {
            itemAircraftWrap.ResetIndexWrap();
        }
        if(clickItem == false)
        {
            if(isSetupSnapDone)
            {
                ActiveCursorItemSlot(indexSelectAircraft);
            }
        }
        clickItem = false;
        isSetupSnapDone = true;
    }
    public void OnClickSelectAircraft(int index)
    {
        // Ignores taps while one is pending and repeat taps on the same row index; the remembered
        // index lasts until Open clears the caches.
        if(clickItem == false && tempIndexDefaultUIListView != index)
        {
            tempIndexDefaultUIListView = index;
            clickItem = true;
            uiListViewDetailAircrafts[scrollSnap.CurrentIndex].tempIndexAircraft = index;
            uiListViewDetailAircrafts[scrollSnap.CurrentIndex].SetupUISelf();
            ActiveCursorItemSlot(index);
            ResetDetailAircraft();
        }
    }
    
    /// <summary>
    /// The cursor follows the row's position in lstItemSlotAircraft, the order in which rows
    /// registered; an index of -1 or past the end hides every cursor. Rebind puts the glitch
    /// animator back to its default state.
    /// </summary>
    void ActiveCursorItemSlot(int index)
    {
        int count = lstItemSlotAircraft.Count;
        if(count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                if(i == index)
                {
                    lstItemSlotAircraft[i].cursorSelect.gameObject.SetActive(true);    
                }else
                {
                    lstItemSlotAircraft[i].cursorSelect.gameObject.SetActive(false);
                }
            }
        }
        animatiorGlith.Rebind();
    }

    //////////////////////////////////
    //////////////Button Upgrade Aircraft
    //////////////////////////////////
    [HeaderAttribute("UI Button Upgrade")]
    public TextMeshProUGUI txtValueUpgrade;
    public Button btnUpgrade;
    public Button btnTryItNow;
    [HeaderAttribute("UI New Upgrade Skill")]
    public Button[] imgNewUpgradeSkills;
    public RectTransform[] iconLockSkills;
    [HeaderAttribute("UI Button Ready Use Aircraft")]
    public TextMeshProUGUI txtUseAircaft;
    public Button btnUseAircraft;


    //////////////////////////////////
    /////////Unlock Rank Aircraft/////
    //////////////////////////////////
    [HeaderAttribute("UI Lock Upgrade")]
    public Button btnRankUnlockAircaft;
    public Image imgRankUnlockAircaft;

    //Open Lock Requirement Event
    [HeaderAttribute("UI Lock Event")]
    public Button btnOpenLockEvent;
    public Image iconLockEvent;
    public TextMeshProUGUI txtDescriptionLockEvent;

    //////////////////////////////////
    /////////Buy Aircraft/////
    //////////////////////////////////
    [HeaderAttribute("Buy Aircraft")]
    public RectTransform groupBuyAircraft;

    [HeaderAttribute("Bar Ranking")]
    public Slider sliderBarStar;
    public Slider sliderBarLevel;
    
    public TextMeshProUGUI txtValueBuyGem, txtValueBuyGold;
    public Button btnBuyPlaneByGem, btnBuyPlaneByGold;

    //////////////////////////////////
    /////////Craft Aircraft/////
    //////////////////////////////////
    [HeaderAttribute("Craft")]
    public RectTransform groupCraftAircraft;

    public TextMeshProUGUI txtValueModuleCraft;
    public Button btnCraftPlane;

    //////////////////////////////////
    ////////////////Module
    [HeaderAttribute("UI Button Module")]
    public TextMeshProUGUI txtCountModule, txtCountGoldenModule;

    /// <summary>
    /// Each state shows at most one panel: rank unlock, craft, event, buy or use. Selected hides
    /// all five. A state not listed leaves the panels as they were. Lock hides the try button too.
    /// </summary>
    public void CheckStatePlane(StatePlaneUpgrade statePlaneUpgrade)
    {
        switch(statePlaneUpgrade)
        {
            case StatePlaneUpgrade.Lock:
                btnRankUnlockAircaft.gameObject.SetActive(true);
                btnTryItNow.gameObject.SetActive(false);
                groupCraftAircraft.gameObject.SetActive(false);
                groupBuyAircraft.gameObject.SetActive(false);
                btnUseAircraft.gameObject.SetActive(false);
                btnOpenLockEvent.gameObject.SetActive(false);
                break;
            case StatePlaneUpgrade.Craft:
                btnRankUnlockAircaft.gameObject.SetActive(false);
                groupCraftAircraft.gameObject.SetActive(true);
                groupBuyAircraft.gameObject.SetActive(false);
                btnUseAircraft.gameObject.SetActive(false);
                btnOpenLockEvent.gameObject.SetActive(false);
                break;
            case StatePlaneUpgrade.Event:
                btnRankUnlockAircaft.gameObject.SetActive(false);
                groupCraftAircraft.gameObject.SetActive(false);
                groupBuyAircraft.gameObject.SetActive(false);
                btnUseAircraft.gameObject.SetActive(false);
                btnOpenLockEvent.gameObject.SetActive(true);
                break;
            case StatePlaneUpgrade.Sell:
                btnRankUnlockAircaft.gameObject.SetActive(false);
                groupCraftAircraft.gameObject.SetActive(false);
                groupBuyAircraft.gameObject.SetActive(true);
                btnUseAircraft.gameObject.SetActive(false);
                btnOpenLockEvent.gameObject.SetActive(false);
                break;
            case StatePlaneUpgrade.Bought:
                btnRankUnlockAircaft.gameObject.SetActive(false);
                groupCraftAircraft.gameObject.SetActive(false);
                groupBuyAircraft.gameObject.SetActive(false);
                btnUseAircraft.gameObject.SetActive(true);
                btnOpenLockEvent.gameObject.SetActive(false);
                break;
            case StatePlaneUpgrade.Selected:
                btnRankUnlockAircaft.gameObject.SetActive(false);
                groupCraftAircraft.gameObject.SetActive(false);
                groupBuyAircraft.gameObject.SetActive(false);
                btnUseAircraft.gameObject.SetActive(false);
                btnOpenLockEvent.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Five kinds map to Focus and twenty to Spread; any other kind returns -1.
    /// </summary>
    public int CheckPreviewAttackKind(AircraftKind aircraftKind)
    {
        switch(aircraftKind)
        {
            case AircraftKind.GrummanF3F:
            case AircraftKind.ArsenalDelanne10:
            case AircraftKind.CurtissP36Hawk:
            case AircraftKind.Su34Fullback:
            case AircraftKind.KF88WhiteTiger:
                return PreivewSpreadAttack.PreviewAttackKind.Focus;
            case AircraftKind.BoeingP26Peashooter:
            case AircraftKind.GrummanF4FWildcat:
            case AircraftKind.AradoAr195:
            case AircraftKind.GrummanF6FHellcat:
            case AircraftKind.GrummanF9FCougar:
            case AircraftKind.B17EFlyingFortress:
            case AircraftKind.MartinB10:
            case AircraftKind.MartinB57Canberra:
            case AircraftKind.LockheedP38Lightning:
            case AircraftKind.BristolBeaufighter:
            case AircraftKind.NakajimaKi43:
            case AircraftKind.DouglasB18Bolo:
            case AircraftKind.B25Mitchell:
            case AircraftKind.P51Mustang:
            case AircraftKind.P61BlackWidow:
            case AircraftKind.XP55Ascender:
            case AircraftKind.F86F25Sabre:
            case AircraftKind.P82TwinMustang:
            case AircraftKind.deHavillandVampire:
            case AircraftKind.BeechcraftModel17Staggerwing:
                return PreivewSpreadAttack.PreviewAttackKind.Spread;
            default:
                return -1;
        }
    }
}
