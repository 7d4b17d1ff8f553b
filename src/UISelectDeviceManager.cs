using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// The device tab of the upgrade screen: the sorted device list on a loop scroll, three detail
/// wraps on a snap carousel and the shared panel the centred wrap fills.
/// </summary>
public class UISelectDeviceManager : ScrollLoopManager
{
    [HeaderAttribute("Upgrade Device Manager")]
    public int indexSelectDevice;

    [HideInInspector]
    public ItemDeviceWrap[] itemCraftWrap;

    [HideInInspector]
    public ItemSlotDevice itemSelected;

    public UISlotUpgrade uiSlotUpgrade;

    public ScrollSnapExtension.ScrollSnapWrap scrollSnap;

    public ScrollRect scrollRectListViewDevice;

    [HideInInspector]
    public List<ItemSlotDevice> lstItemSlotDevice;

    private bool isSetupSnapDone;

    private bool clickItem;
    [HideInInspector]
    public List<DeviceInfo> listDeviceInfoCache;
    [HideInInspector]
    public SlotInfo slotInfo;

    [HeaderAttribute("UI Scroll")]
    public RectTransform rootItemWrapTransform;
    public ItemDeviceWrap[] uiListViewDetailDevices;
    [HeaderAttribute("UI Info Global")]
    public TextMeshProUGUI txtNameDevice;
    /// <summary>
    /// Power, damage, dps and duration, in that order; each sits in its own row object.
    /// </summary>
    public TextMeshProUGUI[] txtValueInfos;

    /// <summary>
    /// Same order as the aircraft tab: the wraps and caches exist before any Open, and the static
    /// event is dropped in OnDestroy.
    /// </summary>
    void Awake()
    {
        itemCraftWrap = new ItemDeviceWrap[3];
        RemoveCacheItemSlotSuperScroll();
        CloneItemWrap();
        DeviceHandler.OnModuleChanged += OnModuleDeviceChanged;
    }

    void OnDestroy()
    {
        DeviceHandler.OnModuleChanged -= OnModuleDeviceChanged;
    }

    /// <summary>
    /// Runs on the first Open only.
    /// </summary>
    private void InitUIDeviceUpgrade()
    {
        listDeviceInfoCache = Singleton<DeviceHandler>.Instance.GetListAfterSort();
        totalItemCount = listDeviceInfoCache.Count;
        SetupScrollLoopView();

        indexSelectDevice = -1;
        btnRankUnlockDevice.onClick.AddListener(() =>
        {
            ZUIManager.Instance.OpenPopup("UI-Ranking");
        });
        RefreshUIItemWrap();
        scrollSnap.SetupSnap();
    }

    void OnModuleDeviceChanged(DeviceKind id, int numberModule)
    {
        txtCountModule.SetText("{0}", numberModule);
        txtCountGoldenModule.SetText("{0}", Singleton<GameUnitWrapper>.Instance.ModuleGoldenDevice);
    }
    private bool isInitUIDeviceUpgrade;

    void Update()
    {
        scrollSnap.UpdateLerp();
    }

    /// <summary>
    /// The device being tried, else the current slot's device, else the first in the list.
    /// </summary>
    private void GetIndexOfDeviceHoldingInSlot()
    {
        slotInfo = Singleton<SlotHandler>.Instance.GetSlot(Singleton<SlotHandler>.Instance.CurrentSlot);
        if (PersistentSingleton<GameStatistic>.Instance.equipmentKind == TryEquipment.TryDevice)
        {
            indexSelectDevice = Singleton<DeviceHandler>.Instance.GetIndexOfOnListAfterSort(PersistentSingleton<GameStatistic>.Instance.kindOfModuleToTry);
        }
        else
        {
            if (slotInfo.deviceHolding != null)
            {
                indexSelectDevice = Singleton<DeviceHandler>.Instance.GetIndexOfOnListAfterSort((int)slotInfo.deviceHolding);
            }
            else
            {
                indexSelectDevice = 0;
            }
        }
    }

    /// <summary>
    /// Replaces the inspector's template with three clones under rootItemWrapTransform and hides
    /// the template.
    /// </summary>
    private void CloneItemWrap()
    {
        ItemDeviceWrap itemDuplicate = uiListViewDetailDevices[0];
        uiListViewDetailDevices = new ItemDeviceWrap[3];
        for (int i = 0; i < 3; i++)
        {
            ItemDeviceWrap itemDeviceClone = GameObject.Instantiate(itemDuplicate);
            itemDeviceClone.gameObject.name = "Item Wrap " + i;
            itemDeviceClone.transform.SetParent(rootItemWrapTransform);
            itemDeviceClone.transform.localScale = Vector3.one;
            uiListViewDetailDevices[i] = itemDeviceClone;
        }
        itemDuplicate.gameObject.SetActive(false);
    }

    /// <summary>
    /// The first Open initialises; later ones scroll back to the top and reload the sorted list.
    /// </summary>
    public void Open()
    {
        if (!isInitUIDeviceUpgrade)
        {
            isInitUIDeviceUpgrade = true;
            InitUIDeviceUpgrade();
        }
        else
        {
            scrollRectListViewDevice.normalizedPosition = Vector2.one;
        }
        if (isSetupSnapDone == true)
        {
            clickItem = false;
            RemoveCacheItemSlotSuperScroll();
            listDeviceInfoCache = Singleton<DeviceHandler>.Instance.GetListAfterSort();
            mLoopListView.RefreshAllShownItem();
            RefreshUIItemWrap();
            for (int i = 0; i < 3; i++)
            {
                uiListViewDetailDevices[i].ActiveDelayResetIndexWrap();
            }
        }
    }

    private int tempIndexDefaultUIListView = -1;
    private void RemoveCacheItemSlotSuperScroll()
    {
        tempIndexDefaultUIListView = -1;
        lstItemSlotDevice = new List<ItemSlotDevice>();
        listDeviceInfoCache = new List<DeviceInfo>();
    }

    private void RefreshUIItemWrap()
    {
        GetIndexOfDeviceHoldingInSlot();
        uiListViewDetailDevices[scrollSnap.CurrentIndex].tempIndexDevice = indexSelectDevice;
        uiListViewDetailDevices[scrollSnap.CurrentIndex].SetupUIGlobal();
        uiListViewDetailDevices[scrollSnap.CurrentIndex].SetupUISelf();
        ActiveCursorItemSlot(indexSelectDevice);
    }

    /// <summary>
    /// Called when the carousel settles; a click has already moved the cursor, a snap has not.
    /// </summary>
    public void ResetDetailDevice()
    {
        foreach (ItemDeviceWrap itemDeviceWrap in uiListViewDetailDevices)
        {
            itemDeviceWrap.ResetIndexWrap();
        }
        if (clickItem == false)
        {
            if (isSetupSnapDone)
            {
                ActiveCursorItemSlot(indexSelectDevice);
            }
        }
        clickItem = false;
        isSetupSnapDone = true;
    }

    public void OnClickSelectDevice(int index)
    {
        if (clickItem == false && tempIndexDefaultUIListView != index)
        {
            tempIndexDefaultUIListView = index;
            clickItem = true;
            uiListViewDetailDevices[scrollSnap.CurrentIndex].tempIndexDevice = index;
            uiListViewDetailDevices[scrollSnap.CurrentIndex].SetupUISelf();
            ActiveCursorItemSlot(index);
            ResetDetailDevice();
        }
    }

    void ActiveCursorItemSlot(int index)
    {
        int count = lstItemSlotDevice.Count;
        for (int i = 0; i < count; i++)
        {
            lstItemSlotDevice[i].cursorSelect.gameObject.SetActive(i == index);
        }
    }

    [HeaderAttribute("UI Button Upgrade")]
    public TextMeshProUGUI txtValueUpgrade;
    public Button btnUpgrade;
    public Button btnTryItNow;
    [HeaderAttribute("UI New Upgrade Skill")]
    public Button[] imgNewUpgradeSkills;
    public RectTransform[] iconLockSkills;
    [HeaderAttribute("UI Button Ready Use Device")]
    public TextMeshProUGUI txtUseDevice;
    public Button btnUseDevice;

    [HeaderAttribute("UI Lock Upgrade")]
    public Button btnRankUnlockDevice;
    public Image imgRankUnlockDevice;

    [HeaderAttribute("UI Lock Event")]
    public Button btnOpenLockEvent;
    public TextMeshProUGUI txtDescriptionLockEvent;

    [HeaderAttribute("Buy Device")]
    public RectTransform groupBuyDevice;

    [HeaderAttribute("Bar Ranking")]
    public Slider sliderBarStar;
    public Slider sliderBarLevel;

    public TextMeshProUGUI txtValueBuyGem, txtValueBuyGold;
    public Button btnBuyPlaneByGem, btnBuyPlaneByGold;

    [HeaderAttribute("Craft")]
    public RectTransform groupCraftDevice;

    public TextMeshProUGUI txtValueModuleCraft;
    public Button btnCraftPlane;

    [HeaderAttribute("UI Button Module")]
    public TextMeshProUGUI txtCountModule, txtCountGoldenModule;

    /// <summary>
    /// Shows at most one of the rank unlock, craft, event, buy and use panels; Selected hides all.
    /// </summary>
    public void CheckStatePlane(StatePlaneUpgrade statePlaneUpgrade)
    {
        btnRankUnlockDevice.gameObject.SetActive(statePlaneUpgrade == StatePlaneUpgrade.Lock);
        // A locked item can't be tried.
        if (statePlaneUpgrade == StatePlaneUpgrade.Lock)
        {
            btnTryItNow.gameObject.SetActive(false);
        }
        groupCraftDevice.gameObject.SetActive(statePlaneUpgrade == StatePlaneUpgrade.Craft);
        btnOpenLockEvent.gameObject.SetActive(statePlaneUpgrade == StatePlaneUpgrade.Event);
        groupBuyDevice.gameObject.SetActive(statePlaneUpgrade == StatePlaneUpgrade.Sell);
        btnUseDevice.gameObject.SetActive(statePlaneUpgrade == StatePlaneUpgrade.Bought);
    }
}
