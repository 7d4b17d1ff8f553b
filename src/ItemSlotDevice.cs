/*
 * Renders one recycled cell of a looping scroll list of devices. The scroll manager calls Init
 * once, casting the manager to UISelectDeviceManager, then SetItemData each time the cell is bound
 * to a data index. Each cell registers itself once in lstItemSlotDevice so
 * ItemDeviceWrap.SelectedDevice can refresh all of them. A cell shows the device icon, rank stars,
 * a state tint, a can-buy marker and the number of the slot using the device.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using TMPro;
using Coffee.UIExtensions;

public class ItemSlotDevice : ScrollLoopSubItem
{
    public Button btnOpenDetailDevice;
    public Image cursorSelect;

    public Slider sliderStar;

    public Image imgIconSlot;
    public UIEffect imgEffectIconSlot;
    public GameObject objIconCanBuy;
    public GameObject objNumberSlot;
    public TextMeshProUGUI txtNumberSlot;

    private UISelectDeviceManager uiSelectDeviceManager;
    private DeviceInfo deviceInfo;
    private DeviceKind deviceKindCache;
    private int indexRealDevice;

    #region INIT - SET DATA
    public override void Init(ScrollLoopManager input)
    {
        base.Init(input);
        // The as cast yields null for any other manager type, and SetItemData would then fail.
        uiSelectDeviceManager = input as UISelectDeviceManager;
    }

    public override void SetItemData(int itemIndex)
    {
        base.SetItemData(itemIndex);

        // Cells are recycled, so the selected reference is set whenever a cell is bound to the
        // selected index.
        if (uiSelectDeviceManager.indexSelectDevice == itemIndex)// first time
        {
            uiSelectDeviceManager.itemSelected = this;
        }
       
        // The Contains check keeps each cell listed once even though it is bound many times.
        if (!uiSelectDeviceManager.lstItemSlotDevice.Contains(this))// first time
        {
            uiSelectDeviceManager.lstItemSlotDevice.Add(this);
        }
        deviceInfo = uiSelectDeviceManager.listDeviceInfoCache[itemIndex];

        deviceKindCache = deviceInfo.id;
        indexRealDevice = (int)deviceKindCache;

        SetupSlotSelected(deviceKindCache);

        imgIconSlot.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconDeviceKinds[indexRealDevice];
        imgIconSlot.SetNativeSize();
        // Doubled after SetNativeSize, so the icon shows at twice its sprite size.
        imgIconSlot.transform.localScale = Vector3.one * 2;

        SetupStateDevice();

        sliderStar.value = deviceInfo.GetRank();
        btnOpenDetailDevice.onClick.RemoveAllListeners();
        // The listener is replaced on each binding so the click uses the current itemIndex.
        btnOpenDetailDevice.onClick.AddListener(delegate
        {
            uiSelectDeviceManager.OnClickSelectDevice(itemIndex);
            uiSelectDeviceManager.itemSelected = this;
        });
    }
    #endregion 

    public void SetupStateDevice()
    {
        // Locking shows tone 1 with no marker, Unlocked tone 0 with the can-buy marker, Bought
        // tone 0 with no marker.
        switch (deviceInfo.state)
        {
            case EquipmentState.Locking:
                imgEffectIconSlot.toneLevel = 1;
                objIconCanBuy.SetActive(false);
                break;
            case EquipmentState.Unlocked:
                imgEffectIconSlot.toneLevel = 0;
                objIconCanBuy.SetActive(true);
                break;
            case EquipmentState.Bought:
                imgEffectIconSlot.toneLevel = 0;
                objIconCanBuy.SetActive(false);
                break;
            default:
                break;
        }
    }


    public void SetupSlotSelected(DeviceKind deviceKind)
    {
        // Walks the first GetNumberOfUnlockedSlot slots and shows the 1-based number of the first
        // one using this cell's device, so slot index 1 shows 2; with a count of 0 the marker is
        // left as it was.
        int num = Singleton<SlotHandler>.Instance.GetNumberOfUnlockedSlot();
        for (int i = 0; i < num; i++)
        {
            var slot = Singleton<SlotHandler>.Instance.GetSlot(i);
            if (slot.isUnlocked)
            {
                if (slot.CheckUsingDeviceKind(deviceKindCache))
                {
                    objNumberSlot.SetActive(true);
                    txtNumberSlot.SetText("{0}", i + 1);
                    break;
                }
                else
                {
                    objNumberSlot.SetActive(false);
                }
            }
            else
            {
                objNumberSlot.SetActive(false);
            }
        }
    }
}
