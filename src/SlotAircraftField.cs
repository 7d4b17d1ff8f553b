/*
 * Sets up one aircraft slot cell: its click handler, its lock look, and the plane and wingman
 * icons it shows. For an unlocked slot, a click opens the slot's upgrade menu. For a locked slot,
 * a click fills and opens a buy popup or a next-slot popup held by the passed AircraftField. Plane
 * and wingman icons are taken from AircraftField's shared lists, moved under this slot and
 * remembered, and RemovePlane hands them back to the store holder.
 */
using _Main.Script.DesignPattern;
using DG.Tweening;
using MoreMountains.Tools;
using SkyGameKit;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SlotAircraftField : MonoBehaviour
{
    public GameObject iconBlankAircraft;
    public GameObject iconBlankWingman;
    public Button btnSelectSlot;
    public GameObject iconLockSlot;

    /// <summary>
    /// Icons taken by the last setup, or null when none is shown; RemovePlane uses them to know
    /// what to give back.
    /// </summary>
    private RectTransform rectPlane;
    private RectTransform rectWingman;
    public float localScaleIconPlane = 1;


    public void SetupSlotAircraftField(AircraftField aircraftField, SlotInfo slotInfo, int index)
    {
        // Clearing first keeps repeated setups from stacking handlers, so a click runs only the
        // latest slot's logic.
        btnSelectSlot.onClick.RemoveAllListeners();
        btnSelectSlot.onClick.AddListener(delegate
        {
            if (slotInfo.isUnlocked)
            {
                //Open plane menu
                Singleton<LoadingManager>.Instance.ActiveLoadingMiniRoot("UISlotUpgrade");
                // The 0.05 s delay gives the loading root time to appear before the slot is opened
                // and the menu switched.
                this.Delay(0.05f, () =>
                {
                    SlotHandler.Instance.OpenSlot(index);
                    ZUIManager.Instance.OpenMenu("UISlotUpgrade");
                }, false);
            }
            else
            {
                // With 2 unlocked slots the limit is 3, so a still-locked slot with index below 3
                // gets the buy popup and any higher index gets the next-slot message.
                int numberOfUnlockedSlot = SlotHandler.Instance.GetNumberOfUnlockedSlot() + 1;
                if (index < numberOfUnlockedSlot)
                {
                    //Buy Slot
                    aircraftField.txtValuePriceSlot.SetText("{0} <sprite=3>",
                        slotInfo.GemToBuy);
                    aircraftField.iconRank.sprite = ResourceChapter.Instance.sprIconRankUnlockAircraft[slotInfo.RankToUnlock];
                    aircraftField.iconRank.SetNativeSize();

                    // The buy button belongs to the shared AircraftField, so it is rebound to this
                    // slot's index on each click.
                    aircraftField.btnBuySlot.onClick.RemoveAllListeners();
                    aircraftField.btnBuySlot.onClick.AddListener(delegate
                    {
                        // On success, after a 0.5 s start delay the particle moves onto this
                        // slot's lock icon and the parent shakes, then 1.5 s later the particle is
                        // hidden.
                        if (SlotHandler.Instance.BuySlot(index))
                        {
                            ZUIManager.Instance.Back();
                            DOVirtual.DelayedCall(1.5f, () =>
                            {
                                aircraftField.particleUnlockSlotField.gameObject.SetActive(false);
                            }).OnStart(() =>
                            {
                                aircraftField.particleUnlockSlotField.gameObject.transform.position = iconLockSlot.transform.position;
                                aircraftField.transform.parent.DOShakePosition(0.3f, new Vector3(15, 15, 0), 40);
                                aircraftField.particleUnlockSlotField.gameObject.SetActive(true);
                            }).SetDelay(0.5f);
                        }
                        else
                        {
                            // When BuySlot fails, the menu scroll snaps to page 0 and the shop
                            // panel opens tab 3.
                            ZUIManager.Instance.Back();
                            //scroll active shop aircraft
                            Singleton<UIMenuManager>.Instance.scrollSnap.SnapToIndex(0);
                            Singleton<UIMenuManager>.Instance.uiShop.GetComponent<PanelShop>().ForceOpenTabShop(3);
                        }
                    });

                    ZUIManager.Instance.OpenPopup(aircraftField.popupBuySlotAircraft);
                }
                else
                {
                    //You need to Unlock slot {0} first !
                    aircraftField.txtDescriptionNextSlot.SetText("You need to Unlock slot {0} first !", index);
                    ZUIManager.Instance.OpenPopup(aircraftField.popupNextSlot);
                }
            }
        });

        //Setup Select slot
        if (slotInfo.isUnlocked)
        {
            btnSelectSlot.image.sprite = aircraftField.sprSlotUnlock;
            iconBlankAircraft.SetActive(true);
            iconBlankWingman.SetActive(true);
        }
        else
        {
            // Locked slots return here, so no plane or wingman icon is placed for them.
            btnSelectSlot.image.sprite = aircraftField.sprSlotLock;
            iconBlankAircraft.SetActive(false);
            iconBlankWingman.SetActive(false);
            return;
        }

        // Only unlocked slots reach this line, so it always hides the lock icon.
        iconLockSlot.gameObject.SetActive(!slotInfo.isUnlocked);


        //Setup plane and wingman if this slot have them
        if (slotInfo.aircraftHolding != null)
        {
            // The held value is cast to an index into the shared icon list, and the icon is moved
            // under this slot, placed 50 units above its anchor and scaled.
            var planeIcon = aircraftField.slotAircrafts[(int) slotInfo.aircraftHolding];
            planeIcon.transform.SetParent(transform);
            planeIcon.anchoredPosition3D = Vector3.up * 50;
            planeIcon.localScale = Vector3.one * localScaleIconPlane;
            planeIcon.gameObject.SetActive(true);
            rectPlane = planeIcon;
            iconBlankAircraft.SetActive(false);
        }

        if (slotInfo.wingmanHolding != null)
        {
            var wingmanIcon = aircraftField.slotWingmans[(int) slotInfo.wingmanHolding];
            wingmanIcon.transform.SetParent(transform);
            // The wingman sits 155 units below the anchor, under the plane.
            wingmanIcon.anchoredPosition3D = Vector3.up * (-155);
            wingmanIcon.localScale = Vector3.one * localScaleIconPlane;
            wingmanIcon.gameObject.SetActive(true);
            rectWingman = wingmanIcon;
            iconBlankWingman.SetActive(false);
        }
    }

    
    /// <summary>
    /// Each held icon is hidden, parented back to the store holder and its reference is cleared, so
    /// a second call does nothing.
    /// </summary>
    public void RemovePlane()
    {
        if(rectPlane!=null)
        {
            rectPlane.gameObject.SetActive(false);
            rectPlane.SetParent(Singleton<AircraftField>.Instance.slotStorePlane);
            rectPlane = null;
        }
        if(rectWingman!=null)
        {
            rectWingman.gameObject.SetActive(false);
            rectWingman.SetParent(Singleton<AircraftField>.Instance.slotStorePlane);
            rectWingman = null;
        }
    }
}
