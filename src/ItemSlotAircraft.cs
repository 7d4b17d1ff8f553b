/*
 * Fills one row of the aircraft list that UISelectAircraftManager scrolls. When the loop gives the
 * row an index, SetItemData reads that entry of the manager's sorted cache and draws the icon,
 * rank slider, lock or buy state and the number of the slot that uses this aircraft. Each row adds
 * itself once to the manager's lstItemSlotAircraft, which the manager walks to move the cursor.
 * Init must run first, because it stores the manager that SetItemData reads.
 */
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

public class ItemSlotAircraft : ScrollLoopSubItem
{
    public Button btnOpenDetailAircraft;
    public Image cursorSelect;
    public Slider sliderStar;
    public Image imgIconSlot;
    public Coffee.UIExtensions.UIEffect imgEffectIconSlot;
    public GameObject objIconCanBuy;
    public GameObject objNumberSlot;
    public TMPro.TextMeshProUGUI txtNumberSlot;
    /// <summary>
    /// cache class
    /// </summary>
    private UISelectAircraftManager uiSelectAircraftManager;
    private AircraftInfo aircraftInfo;
    private AircraftKind aircraftKindCache;
    private int indexRealAircraft;

    public override void Init(ScrollLoopManager input)
    {
        base.Init(input);
        // The cast gives null when the loop manager is not a UISelectAircraftManager, and
        // SetItemData dereferences it, so this row only works inside that manager.
        uiSelectAircraftManager = input as UISelectAircraftManager;
    }

    public override void SetItemData(int itemIndex)
    {
        base.SetItemData(itemIndex);
        if(uiSelectAircraftManager.indexSelectAircraft == itemIndex)
        {
            uiSelectAircraftManager.itemSelected = this;
        }
        // Rows are reused while scrolling, so the Contains check keeps each row in the list once;
        // the list order is the order in which rows were first filled.
        if(!uiSelectAircraftManager.lstItemSlotAircraft.Contains(this))
            uiSelectAircraftManager.lstItemSlotAircraft.Add(this);
        aircraftInfo = uiSelectAircraftManager.listAircraftInfoCache[itemIndex];
        aircraftKindCache = aircraftInfo.id;
        // The enum's integer value is the index into iconAircraftKinds, so that sprite array must
        // follow AircraftKind's order.
        indexRealAircraft = (int)aircraftKindCache;
        SetupSlotSelected(aircraftKindCache);
        imgIconSlot.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconAircraftKinds[indexRealAircraft];
        imgIconSlot.SetNativeSize();
        if(aircraftKindCache == AircraftKind.BoeingP26Peashooter)
        {
            imgIconSlot.transform.localScale = Vector3.one * 2f;
        }else
        {
            imgIconSlot.transform.localScale = Vector3.one * 2f;
        }
        SetupStateAircraft();
        sliderStar.value = aircraftInfo.GetRank();
        // Clearing first matters because a reused row would otherwise keep the handler for its
        // previous index, and one tap would select two aircraft.
        btnOpenDetailAircraft.onClick.RemoveAllListeners();
        btnOpenDetailAircraft.onClick.AddListener(() => 
        {
                uiSelectAircraftManager.OnClickSelectAircraft(itemIndex);
                uiSelectAircraftManager.itemSelected = this;
        });
        // When the tutorial key holds 1 and row 1 is filled, the key moves to 2 so this runs once,
        // and the tutorial is pointed at this row's button.
        if(PlayerPrefs.GetInt("1945_TUTORIAL_3", 0) == 1 && itemIndex == 1)
        {
            PlayerPrefs.SetInt("1945_TUTORIAL_3", 2);
            Singleton<TutorialSystem>.Instance.ForceChangeTargetDynamic(btnOpenDetailAircraft);
        }
    }

    public void SetupStateAircraft()
    {
        switch(aircraftInfo.state)
        {
            case EquipmentState.Locking:
                imgEffectIconSlot.toneLevel = 1f;
                objIconCanBuy.SetActive(false);
                break;
            case EquipmentState.Unlocked:
                imgEffectIconSlot.toneLevel = 0f;
                objIconCanBuy.SetActive(true);
                break;
            case EquipmentState.Bought:
                imgEffectIconSlot.toneLevel = 0f;
                objIconCanBuy.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Checks the first GetNumberOfUnlockedSlot slots in order and shows the one-based number of
    /// the first slot using this row's aircraft, then stops; a match at i = 2 shows 3. Each miss
    /// hides the badge, and with zero slots the badge keeps its previous state.
    /// </summary>
    public void SetupSlotSelected(AircraftKind aircraftKind)
    {
        int numberOfSlotUnlocked = Singleton<SlotHandler>.Instance.GetNumberOfUnlockedSlot();
        for (int i = 0; i < numberOfSlotUnlocked; i++)
        {
            SlotInfo slotInfo = Singleton<SlotHandler>.Instance.GetSlot(i);
            if(slotInfo.isUnlocked)
            {
                if(slotInfo.CheckUsingAircraftKind(aircraftKindCache))
                {
                    objNumberSlot.SetActive(true);
                    txtNumberSlot.SetText("{0}", (i + 1f));
                    break;
                }else
                {
                    objNumberSlot.SetActive(false);
                }
            }else
            {
                objNumberSlot.SetActive(false);
            }
        }
    }
}
