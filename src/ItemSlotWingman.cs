/*
 * Binds a recycled list cell to one wingman from the select manager's sorted cache. SetItemData
 * registers the cell in the manager's list, reads the wingman, and then sets the slot number,
 * icon, lock tone, rank slider and click handler. Init must run first because it stores the
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using TMPro;
using Coffee.UIExtensions;

/// <summary>
/// A recycled cell of the wingman loop list; SetItemData binds it to one sorted wingman each time.
/// </summary>
public class ItemSlotWingman : ScrollLoopSubItem
{
    public Button btnOpenDetailWingman;
    public Image cursorSelect;

    public Slider sliderStar;

    public Image imgIconSlot;
    public UIEffect imgEffectIconSlot;
    public GameObject objIconCanBuy;
    public GameObject objNumberSlot;
    public TextMeshProUGUI txtNumberSlot;

    private UISelectWingmanManager uiSelectWingmanManager;
    private WingmanInfo wingmanInfo;
    private WingmanKind wingmanKindCache;

    public override void Init(ScrollLoopManager input)
    {
        base.Init(input);
        uiSelectWingmanManager = input as UISelectWingmanManager;
    }

    public override void SetItemData(int itemIndex)
    {
        base.SetItemData(itemIndex);

        // Cells are rebound to many indices, so the Contains check keeps each cell in the
        // manager's list only once.
        if (!uiSelectWingmanManager.lstItemSlotWingman.Contains(this))
        {
            uiSelectWingmanManager.lstItemSlotWingman.Add(this);
        }
        wingmanInfo = uiSelectWingmanManager.listWingmanInfoCache[itemIndex];
        // This is set before SetupSlotSelected runs, because that method compares slots against
        // this cached field.
        wingmanKindCache = wingmanInfo.id;

        SetupSlotSelected(wingmanKindCache);

        // The icon array is indexed by the WingmanKind's int value, so its order has to match the
        // enum.
        imgIconSlot.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconWingManKinds[(int)wingmanKindCache];
        imgIconSlot.SetNativeSize();
        imgIconSlot.transform.localScale = Vector3.one * 2;

        SetupStateWingman();

        sliderStar.value = wingmanInfo.GetRank();
        // Clearing first matters because a recycled cell would otherwise keep one handler per
        // index it has shown and fire several selects per click.
        btnOpenDetailWingman.onClick.RemoveAllListeners();
        btnOpenDetailWingman.onClick.AddListener(delegate
        {
            // itemIndex is captured for each binding, so a click reports the index the cell shows
            // now.
            uiSelectWingmanManager.OnClickSelectWingman(itemIndex);
        });
    }

    /// <summary>
    /// Locked wingmen are toned grey; only Unlocked ones show the can-buy marker.
    /// </summary>
    public void SetupStateWingman()
    {
        switch (wingmanInfo.state)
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
        }
    }

    /// <summary>
    /// Shows the 1-based number of the first unlocked slot holding this cell's wingman.
    /// </summary>
    public void SetupSlotSelected(WingmanKind wingmanKind)
    {
        int num = Singleton<SlotHandler>.Instance.GetNumberOfUnlockedSlot();
        // The loop stops at the first unlocked slot holding the wingman, so a match at index 1
        // shows "2". With zero unlocked slots the loop never runs, and the number keeps whatever
        // the last binding left.
        for (int i = 0; i < num; i++)
        {
            var slot = Singleton<SlotHandler>.Instance.GetSlot(i);
            if (slot.isUnlocked && slot.CheckUsingWingmanKind(wingmanKindCache))
            {
                objNumberSlot.SetActive(true);
                txtNumberSlot.SetText("{0}", i + 1);
                break;
            }
            objNumberSlot.SetActive(false);
        }
    }
}
