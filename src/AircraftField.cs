using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's squad field: one SlotAircraftField per squad slot, the plane and wingman icons they
/// borrow (indexed by kind), and the popups to buy a locked slot.
/// </summary>
public class AircraftField : Singleton<AircraftField>
{
    [Header("Slots")]
    public SlotAircraftField[] slotFields;
    public Button btnPlayGame;
    public Sprite sprSlotUnlock, sprSlotLock;

    [Header("Store Icons")]
    public RectTransform slotStorePlane;
    public RectTransform[] slotAircrafts;
    public RectTransform[] slotWingmans;

    [Header("Popup Buy Slot")]
    public Popup popupBuySlotAircraft;
    public TextMeshProUGUI txtValuePriceSlot;
    public Image iconRank;
    public Button btnBuySlot;
    public ParticleSystem particleUnlockSlotField;

    [Header("Popup Next Slot")]
    public Popup popupNextSlot;
    public TextMeshProUGUI txtDescriptionNextSlot;

    private int numberOfUnlockedSlot;

    /// <summary>
    /// The field is shown again whenever the player comes back to the menu, so the slots are set
    /// up anew each time from what they hold now.
    /// </summary>
    void OnEnable()
    {
        SetupSlotFields();
    }

    /// <summary>
    /// A slot that opens while the field is shown (bought here, or by a promotion) is drawn open
    /// on the next frame.
    /// </summary>
    void Update()
    {
        if (numberOfUnlockedSlot != Singleton<SlotHandler>.Instance.GetNumberOfUnlockedSlot())
        {
            SetupSlotFields();
        }
    }

    private void SetupSlotFields()
    {
        numberOfUnlockedSlot = Singleton<SlotHandler>.Instance.GetNumberOfUnlockedSlot();
        for (int i = 0; i < slotFields.Length; i++)
        {
            slotFields[i].RemovePlane();
            slotFields[i].SetupSlotAircraftField(this, Singleton<SlotHandler>.Instance.GetSlot(i), i);
        }
    }
}
