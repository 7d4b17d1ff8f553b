/*
 * Awake turns the inspector's single detail wrap into three clones, empties the caches and
 * subscribes to module-count changes. The first Open fills the list and the centred wrap, then
 * sets up the carousel. Later Opens reload the list only after the carousel has settled once. One
 * selected index drives both the centred wrap and the cursor on the list items. Clicks and
 * carousel snaps both end in ResetDetailWingman, and the clickItem flag keeps it from moving the
 * cursor a second time.
 */
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// The wingman tab of the upgrade screen: the sorted wingman list on a loop scroll, three detail
/// wraps on a snap carousel and the shared panel the centred wrap fills.
/// </summary>
public class UISelectWingmanManager : ScrollLoopManager
{
    /// <summary>
    /// An index into the list from GetListAfterSort, not a WingmanKind value; InitUIWingmanUpgrade
    /// sets it to -1 just before RefreshUIItemWrap fills it in.
    /// </summary>
    [HeaderAttribute("Upgrade Wingman Manager")]
    public int indexSelectWingman;

    [HideInInspector]
    public ItemWingmanWrap[] itemCraftWrap;

    public UISlotUpgrade uiSlotUpgrade;

    /// <summary>
    /// Its CurrentIndex chooses which of the three wraps gets filled, and Update advances its lerp
    /// each frame.
    /// </summary>
    public ScrollSnapExtension.ScrollSnapWrap scrollSnap;

    public ScrollRect scrollRectListViewWingman;

    /// <summary>
    /// ActiveCursorItemSlot treats entry i as the item at list index i, so the cursor only lines up
    /// while this list follows the sorted order.
    /// </summary>
    [HideInInspector]
    public List<ItemSlotWingman> lstItemSlotWingman;

    /// <summary>
    /// Stays false until the first ResetDetailWingman; until then Open skips its reload and a snap
    /// does not move the cursor.
    /// </summary>
    private bool isSetupSnapDone;

    /// <summary>
    /// OnClickSelectWingman sets it just before calling ResetDetailWingman, which reads it to skip
    /// a second cursor move and then clears it.
    /// </summary>
    private bool clickItem;
    /// <summary>
    /// Reloaded on every Open, but totalItemCount is taken from its count only in
    /// InitUIWingmanUpgrade.
    /// </summary>
    [HideInInspector]
    public List<WingmanInfo> listWingmanInfoCache;
    [HideInInspector]
    public SlotInfo slotInfo;

    [HeaderAttribute("UI Scroll")]
    public RectTransform rootItemWrapTransform;
    /// <summary>
    /// The inspector supplies the template at index 0; CloneItemWrap replaces the array with three
    /// clones.
    /// </summary>
    public ItemWingmanWrap[] uiListViewDetailWingmans;
    [HeaderAttribute("UI Info Global")]
    public TextMeshProUGUI txtNameWingman;
    public TextMeshProUGUI txtValueInfo1, txtValueInfo2, txtValueInfo3;
    public TextMeshProUGUI txtPreviewAttack;
    public Button btnPreviewAttack;

    /// <summary>
    /// Same order as the aircraft tab: the wraps and caches exist before any Open, and the static
    /// event is dropped in OnDestroy.
    /// </summary>
    void Awake()
    {
        itemCraftWrap = new ItemWingmanWrap[3];
        // Also sets tempIndexDefaultUIListView to -1, so the first click on any index passes the
        // check in OnClickSelectWingman.
        RemoveCacheItemSlotSuperScroll();
        // Cloning here means the array holds three wraps before Open indexes it by
        // scrollSnap.CurrentIndex.
        CloneItemWrap();
        WingmanHandler.OnModuleChanged += OnModuleWingmanChanged;
    }

    void OnDestroy()
    {
        WingmanHandler.OnModuleChanged -= OnModuleWingmanChanged;
    }

    /// <summary>
    /// Runs on the first Open only.
    /// </summary>
    private void InitUIWingmanUpgrade()
    {
        // The list must be loaded first, because SetupScrollLoopView sizes the view from
        // totalItemCount.
        listWingmanInfoCache = Singleton<WingmanHandler>.Instance.GetListAfterSort();
        totalItemCount = listWingmanInfoCache.Count;
        SetupScrollLoopView();

        indexSelectWingman = -1;
        // This listener is added only here, which runs once, so it is never registered twice.
        btnRankUnlockWingman.onClick.AddListener(() =>
        {
            ZUIManager.Instance.OpenPopup("UI-Ranking");
        });
        // Fills the centred wrap and places the cursor before the carousel is set up.
        RefreshUIItemWrap();
        scrollSnap.SetupSnap();
    }

    void OnModuleWingmanChanged(WingmanKind id, int numberModule)
    {
        // The wingman id is ignored: the count passed in is shown, and the golden count is read
        // fresh from GameUnitWrapper.
        txtCountModule.SetText("{0}", numberModule);
        txtCountGoldenModule.SetText("{0}", Singleton<GameUnitWrapper>.Instance.ModuleGoldenWingman);
    }
    private bool isInitUIWingmanUpgrade;

    void Update()
    {
        scrollSnap.UpdateLerp();
    }

    /// <summary>
    /// The wingman being tried, else the current slot's wingman, else the first in the list.
    /// </summary>
    private void GetIndexOfWingmanHoldingInSlot()
    {
        slotInfo = Singleton<SlotHandler>.Instance.GetSlot(Singleton<SlotHandler>.Instance.CurrentSlot);
        // In try mode the wingman being tried wins over whatever the slot holds.
        if (PersistentSingleton<GameStatistic>.Instance.equipmentKind == TryEquipment.TryWingman)
        {
            indexSelectWingman = Singleton<WingmanHandler>.Instance.GetIndexOfOnListAfterSort(PersistentSingleton<GameStatistic>.Instance.kindOfModuleToTry);
        }
        else
        {
            if (slotInfo.wingmanHolding != null)
            {
                // Converts the held wingman's kind into its position in the sorted list.
                indexSelectWingman = Singleton<WingmanHandler>.Instance.GetIndexOfOnListAfterSort((int)slotInfo.wingmanHolding);
            }
            else
            {
                indexSelectWingman = 0;
            }
        }
    }

    /// <summary>
    /// Replaces the inspector's template with three clones under rootItemWrapTransform and hides
    /// the template.
    /// </summary>
    private void CloneItemWrap()
    {
        // The template is kept before the array it sits in is replaced.
        ItemWingmanWrap itemDuplicate = uiListViewDetailWingmans[0];
        uiListViewDetailWingmans = new ItemWingmanWrap[3];
        for (int i = 0; i < 3; i++)
        {
            ItemWingmanWrap itemWingmanClone = GameObject.Instantiate(itemDuplicate);
            itemWingmanClone.gameObject.name = "Item Wrap " + i;
            // SetParent keeps the world transform by default, which can change the local scale, so
            // the next line resets it to one.
            itemWingmanClone.transform.SetParent(rootItemWrapTransform);
            itemWingmanClone.transform.localScale = Vector3.one;
            uiListViewDetailWingmans[i] = itemWingmanClone;
        }
        // The template is hidden, not destroyed, and stays under its original parent.
        itemDuplicate.gameObject.SetActive(false);
    }

    /// <summary>
    /// The first Open initialises; later ones scroll back to the top and reload the sorted list.
    /// </summary>
    public void Open()
    {
        if (!isInitUIWingmanUpgrade)
        {
            isInitUIWingmanUpgrade = true;
            InitUIWingmanUpgrade();
        }
        else
        {
            // Vector2.one puts a vertical scroll at its top.
            scrollRectListViewWingman.normalizedPosition = Vector2.one;
        }
        if (isSetupSnapDone == true)
        {
            clickItem = false;
            // Besides clearing the caches, this resets the last clicked index, so the wingman
            // clicked before closing can be clicked again.
            RemoveCacheItemSlotSuperScroll();
            listWingmanInfoCache = Singleton<WingmanHandler>.Instance.GetListAfterSort();
            // Rebuilds the shown list items from the reloaded list; RefreshUIItemWrap then places
            // the cursor on the new selection.
            mLoopListView.RefreshAllShownItem();
            RefreshUIItemWrap();
            for (int i = 0; i < 3; i++)
            {
                uiListViewDetailWingmans[i].ActiveDelayResetIndexWrap();
            }
        }
    }

    /// <summary>
    /// The last clicked list index; -1 matches no item. Clicking the same index again is ignored
    /// until this is reset.
    /// </summary>
    private int tempIndexDefaultUIListView = -1;
    private void RemoveCacheItemSlotSuperScroll()
    {
        tempIndexDefaultUIListView = -1;
        lstItemSlotWingman = new List<ItemSlotWingman>();
        listWingmanInfoCache = new List<WingmanInfo>();
    }

    private void RefreshUIItemWrap()
    {
        GetIndexOfWingmanHoldingInSlot();
        // Only the centred wrap is filled here; the other two wraps are handled by ResetIndexWrap.
        uiListViewDetailWingmans[scrollSnap.CurrentIndex].tempIndexWingman = indexSelectWingman;
        uiListViewDetailWingmans[scrollSnap.CurrentIndex].SetupUIGlobal();
        uiListViewDetailWingmans[scrollSnap.CurrentIndex].SetupUISelf();
        ActiveCursorItemSlot(indexSelectWingman);
    }

    /// <summary>
    /// Called when the carousel settles; a click has already moved the cursor, a snap has not.
    /// </summary>
    public void ResetDetailWingman()
    {
        foreach (ItemWingmanWrap itemWingmanWrap in uiListViewDetailWingmans)
        {
            itemWingmanWrap.ResetIndexWrap();
        }
        // A snap comes here with clickItem false and puts the cursor back on indexSelectWingman,
        // once the carousel has settled at least once.
        if (clickItem == false)
        {
            if (isSetupSnapDone)
            {
                ActiveCursorItemSlot(indexSelectWingman);
            }
        }
        clickItem = false;
        isSetupSnapDone = true;
    }

    public void OnClickSelectWingman(int index)
    {
        // Clicking 3 and then 3 again ignores the second click. Clicking 3 and then 5 passes both,
        // because ResetDetailWingman has already cleared clickItem by the end of the first click.
        if (clickItem == false && tempIndexDefaultUIListView != index)
        {
            tempIndexDefaultUIListView = index;
            clickItem = true;
            uiListViewDetailWingmans[scrollSnap.CurrentIndex].tempIndexWingman = index;
            uiListViewDetailWingmans[scrollSnap.CurrentIndex].SetupUISelf();
            // The cursor moves here; ResetDetailWingman then sees clickItem set and leaves it
            // where it is. A click does not change indexSelectWingman.
            ActiveCursorItemSlot(index);
            ResetDetailWingman();
        }
    }

    void ActiveCursorItemSlot(int index)
    {
        // An index of -1 or one past the count hides every cursor.
        int count = lstItemSlotWingman.Count;
        for (int i = 0; i < count; i++)
        {
            lstItemSlotWingman[i].cursorSelect.gameObject.SetActive(i == index);
        }
    }

    [HeaderAttribute("UI Button Upgrade")]
    public TextMeshProUGUI txtValueUpgrade;
    public Button btnUpgrade;
    public Button btnTryItNow;
    [HeaderAttribute("UI New Upgrade Skill")]
    public Button[] imgNewUpgradeSkills;
    public RectTransform[] iconLockSkills;
    [HeaderAttribute("UI Button Ready Use Wingman")]
    public TextMeshProUGUI txtUseWingman;
    public Button btnUseWingman;

    [HeaderAttribute("UI Lock Upgrade")]
    public Button btnRankUnlockWingman;
    public Image imgRankUnlockWingman;

    [HeaderAttribute("UI Lock Event")]
    public Button btnOpenLockEvent;
    public TextMeshProUGUI txtDescriptionLockEvent;

    [HeaderAttribute("Buy Wingman")]
    public RectTransform groupBuyWingman;

    [HeaderAttribute("Bar Ranking")]
    public Slider sliderBarStar;
    public Slider sliderBarLevel;

    public TextMeshProUGUI txtValueBuyGem, txtValueBuyGold;
    public Button btnBuyPlaneByGem, btnBuyPlaneByGold;

    [HeaderAttribute("Craft")]
    public RectTransform groupCraftWingman;

    public TextMeshProUGUI txtValueModuleCraft;
    public Button btnCraftPlane;

    [HeaderAttribute("UI Button Module")]
    public TextMeshProUGUI txtCountModule, txtCountGoldenModule;

    /// <summary>
    /// Shows at most one of the rank unlock, craft, event, buy and use panels; Selected hides all.
    /// </summary>
    public void CheckStatePlane(StatePlaneUpgrade statePlaneUpgrade)
    {
        btnRankUnlockWingman.gameObject.SetActive(statePlaneUpgrade == StatePlaneUpgrade.Lock);
        // A locked item can't be tried.
        if (statePlaneUpgrade == StatePlaneUpgrade.Lock)
        {
            btnTryItNow.gameObject.SetActive(false);
        }
        // For states other than Lock, btnTryItNow keeps whatever visibility it had before.
        groupCraftWingman.gameObject.SetActive(statePlaneUpgrade == StatePlaneUpgrade.Craft);
        btnOpenLockEvent.gameObject.SetActive(statePlaneUpgrade == StatePlaneUpgrade.Event);
        groupBuyWingman.gameObject.SetActive(statePlaneUpgrade == StatePlaneUpgrade.Sell);
        btnUseWingman.gameObject.SetActive(statePlaneUpgrade == StatePlaneUpgrade.Bought);
    }

    /// <summary>
    /// The heavy-gun wingmen fire focused shots; the rest spread.
    /// </summary>
    public int CheckPreviewAttackKind(WingmanKind wingmanKind)
    {
        switch (wingmanKind)
        {
            case WingmanKind.P47Thunderbolt:
            case WingmanKind.XF5FSkyrocket:
            case WingmanKind.BellP39Airacobra:
            case WingmanKind.XFY1Pogo:
                // Any kind not listed here, including RyanST, falls through to Spread.
                return PreivewSpreadAttack.PreviewAttackKind.Focus;
            default:
                return PreivewSpreadAttack.PreviewAttackKind.Spread;
        }
    }
}
