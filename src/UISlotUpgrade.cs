/*
 * Controls the upgrade screen for the current slot. It covers tabs 0–2 (aircraft, wingman,
 * device), red dots for held equipment that can upgrade, not-enough-resource popups, upgrade
 * particle effects and an additively loaded preview scene. Awake clones the particle and camera
 * objects, binds the buttons and the static upgrade-failure events, and half a second later hooks
 * the parent Menu's open and close events. Opening runs OnEnableUpgrade and closing runs
 * OnDisableUpgrade, which clears the per-opening tab cache and the cached slot. Each tab manager's
 * Open runs only on that tab's first visit per opening.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UISlotUpgrade : MonoBehaviour
{
    #region Init
    [Header("Manager")] public Button btnCloseUpgrade;
    public Button[] btnOpenTabUpgrades;
    public GroupNavTabSelect groupNavTabSelect;
    public UISelectAircraftManager uiSelectAircraftManager;
    public UISelectWingmanManager uiSelectWingmanManager;
    public UISelectDeviceManager uiSelectDeviceManager;

    public GameObject[] upgradeTabs;


    #endregion

    #region UI Container Preview

    [Header("UI Preview Spread Attack")] public TextMeshProUGUI txtTitlePreview;
    public TextMeshProUGUI txtDescriptionPreview;
    public GameObject cameraWatchPreview;
    public GameObject loadingPreviewSpreadAttack;
    public Popup popupPreviewSpreadAttack;

    #endregion


    [Header("Notify")] public GameObject[] redDotNotify;

    #region Init New Upgrade

    [Header("Effect Upgrade")] public RectTransform transformParticleUpgradeAircraft;
    public RectTransform transformParticleUpgradeWingman;
    public RectTransform transformParticleUpgradeDevice;
    public ParticleSystem particleUpgrade;
    public ParticleSystem particleUsePlane;

    #endregion

    #region Popup Enough

    [Header("Popup Enough Money")] public Popup popNotEnoughMoney;
    public TextMeshProUGUI txtTitlePopupMoney;
    public TextMeshProUGUI txtDescriptionPopupMoney;
    public Button btnOpenShopMoney;

    #endregion


    private SlotInfo slotInfo;

    private void Awake()
    {
        // The Menu listeners are added after a 0.5 s delay, so an open event raised before then
        // does not reach OnEnableUpgrade; the parent must carry a Menu component.
        DOVirtual.DelayedCall(0.5f, () =>
        {
            Menu menu = transform.parent.GetComponent<Menu>();
            menu.eventOpen.AddListener(() => { OnEnableUpgrade(); });
            menu.eventClose.AddListener(() => { OnDisableUpgrade(); });
        });

        #region Effect Upgrade

        // Both particle prefabs are cloned under this transform at particleUsePlane's anchored
        // position and hidden, then the fields are repointed to the clones, so every later Play
        // acts on the clones.
        var vec3Pos = particleUsePlane.GetComponent<RectTransform>().anchoredPosition3D;
        var particle = Instantiate(particleUpgrade);
        particle.transform.SetParent(transform);
        particle.GetComponent<RectTransform>().anchoredPosition3D = vec3Pos;
        particle.transform.localScale = Vector3.one;
        particle.gameObject.SetActive(false);
        particleUpgrade = particle;
        var particleEffect = Instantiate(particleUsePlane);
        particleEffect.transform.SetParent(transform);
        particleEffect.GetComponent<RectTransform>().anchoredPosition3D = vec3Pos;
        particleEffect.transform.localScale = Vector3.one;
        particleEffect.gameObject.SetActive(false);
        particleUsePlane = particleEffect;

        #endregion

        #region Button Events

        btnCloseUpgrade.onClick.AddListener(Back);
        for (int i = 0; i < btnOpenTabUpgrades.Length; i++)
        {
            // Per-iteration copy so each tab button opens its own index.
            int index = i;
            btnOpenTabUpgrades[i].onClick.AddListener(() => { OpenTabUpgrade(index); });
        }

        #endregion

        #region Event Upgrade Fail

        // These are static events, so the matching removals in OnDestroy are needed to stop a
        // destroyed screen from still receiving them.
        AircraftHandler.OnUpgradedFail += OnUpgradeAircraftFail;
        WingmanHandler.OnUpgradeFail += OnUpgradeWingmanFail;
        DeviceHandler.OnUpgradedFail += OnUpgradeDeviceFail;

        #endregion


        #region Preview

        // The field is replaced by a hidden instance, which the preview coroutine shows and
        // ClosePreviewSpreadAttack hides.
        cameraWatchPreview = Instantiate(cameraWatchPreview);
        cameraWatchPreview.SetActive(false);

        #endregion
    }

    private void OnDestroy()
    {
        AircraftHandler.OnUpgradedFail -= OnUpgradeAircraftFail;
        WingmanHandler.OnUpgradeFail -= OnUpgradeWingmanFail;
        DeviceHandler.OnUpgradedFail -= OnUpgradeDeviceFail;

        // Also drops the slot-notification subscription and hides the effect clones.
        OnDisableUpgrade();
    }

    // check can upgrade
    private void OnEnableUpgrade()
    {
        // The tab is picked first; SlotNotify(null) then fetches the slot again, because
        // OnDisableUpgrade left slotInfo null.
        AutoOpenTabUIUpgrade();
        SlotNotify(null);
        // Paired with the removal in OnDisableUpgrade; an enable without a disable in between
        // would add the handler twice.
        SlotHandler.OnSlotHasNotification += SlotNotify;

        // Highlights, in the GroupNavTabSelect on child 9, the tab whose index equals the current
        // slot; this relies on the hierarchy's child order.
        transform.GetChild(9).GetComponent<GroupNavTabSelect>().OpenNavTab(SlotHandler.Instance.CurrentSlot);

        //State Container Slot
        transform.GetChild(13).gameObject.SetActive(!SlotHandler.Instance.GetSlot(1).isUnlocked);
        // Children 14 and 15 follow the same rule for slots 2 and 3, visible only while the slot
        // is locked.
        transform.GetChild(14).gameObject.SetActive(!SlotHandler.Instance.GetSlot(2).isUnlocked);
        transform.GetChild(15).gameObject.SetActive(!SlotHandler.Instance.GetSlot(3).isUnlocked);
    }

    // clear current slot
    private void OnDisableUpgrade()
    {
        // A fresh tab cache makes the next opening call each manager's Open again on its first
        // visit.
        ClearStateOpenTabUpgrade();
        // Cleared so the next SlotNotify reloads the slot instead of using the one from this
        // opening.
        slotInfo = null;
        SlotHandler.OnSlotHasNotification -= SlotNotify;
        particleUpgrade.gameObject.SetActive(false);
        particleUsePlane.gameObject.SetActive(false);
    }

    public void OnClickOpenSlot(int indexSlot)
    {
        // Disabling first drops the cached slot and the subscription, so the re-enable after
        // OpenSlot rebuilds tabs, dots and slot state without subscribing twice.
        OnDisableUpgrade();
        SlotHandler.Instance.OpenSlot(indexSlot);
        OnEnableUpgrade();
    }

    public void PoolEffectUsePlane()
    {
        particleUsePlane.gameObject.SetActive(true);
        particleUsePlane.Play(true);
    }

    public void PoolEffectUpgrade(int indexUpgrade)
    {
        // The clone is reactivated before Play because OnDisableUpgrade deactivates it.
        particleUpgrade.gameObject.SetActive(true);
        particleUpgrade.Play(true);
    }

    #region Open Tab Upgrade By Status Slot

    private void AutoOpenTabUIUpgrade()
    {
        // None and TryAircraft both open tab 0; whichever tab is chosen, the try state is reset
        // afterwards through ResetTryEquipmentStats.
        switch (PersistentSingleton<GameStatistic>.Instance.equipmentKind)
        {
            case TryEquipment.None:
            case TryEquipment.TryAircraft:
                // Both the nav highlight and the content tab are set, keeping them in step.
                groupNavTabSelect.OpenNavTab(0);
                OpenTabUpgrade(0);
                break;
            case TryEquipment.TryWingman:
                groupNavTabSelect.OpenNavTab(1);
                OpenTabUpgrade(1);
                break;
            case TryEquipment.TryDevice:
                groupNavTabSelect.OpenNavTab(2);
                OpenTabUpgrade(2);
                break;
        }

        PersistentSingleton<GameStatistic>.Instance.ResetTryEquipmentStats();
    }

    /// <summary>
    /// One flag per tab, set on first visit so that manager's Open runs once until
    /// ClearStateOpenTabUpgrade replaces the array.
    /// </summary>
    private bool[] cacheLoadTabUpgrade = new bool[3];

    private void ClearStateOpenTabUpgrade()
    {
        cacheLoadTabUpgrade = new bool[3];
    }

    private void OpenTabUpgrade(int indexTab)
    {
        for (int i = 0; i < upgradeTabs.Length; i++)
        {
            // Only the requested tab stays active, which is what the failure handlers test with
            // activeInHierarchy.
            upgradeTabs[i].SetActive(i == indexTab);
        }

        // indexTab must be 0, 1 or 2, the size of cacheLoadTabUpgrade.
        if (!cacheLoadTabUpgrade[indexTab])
        {
            cacheLoadTabUpgrade[indexTab] = true;

            switch (indexTab)
            {
                case 0:
                    uiSelectAircraftManager.Open();
                    break;
                case 1:
                    uiSelectWingmanManager.Open();
                    break;
                case 2:
                    uiSelectDeviceManager.Open();
                    break;
            }
        }
    }

    #endregion

    #region Handle Notify

    public void SlotNotify(List<int> slotIds = null)
    {
        // Loaded lazily and kept until OnDisableUpgrade clears it, so later notifications reuse
        // this slot.
        if (slotInfo == null)
        {
            slotInfo = SlotHandler.Instance.GetSlot(SlotHandler.Instance.CurrentSlot);
        }

        if (slotInfo != null)
        {
            // Every dot is switched off first. Only the kinds the slot holds are then set from
            // CheckCanUpgrade.
            for (int i = 0; i < redDotNotify.Length; i++)
            {
                redDotNotify[i].SetActive(false);
            }

            // Dots 0, 1 and 2 belong to aircraft, wingman and device.
            if (slotInfo.aircraftHolding.HasValue)
            {
                if (AircraftHandler.Instance.CheckCanUpgrade(slotInfo.aircraftHolding.Value))
                {
                    redDotNotify[0].SetActive(true);
                }
                else
                {
                    redDotNotify[0].SetActive(false);
                }
            }

            if (slotInfo.wingmanHolding.HasValue)
            {
                if (WingmanHandler.Instance.CheckCanUpgrade(slotInfo.wingmanHolding.Value))
                {
                    redDotNotify[1].SetActive(true);
                }
                else
                {
                    redDotNotify[1].SetActive(false);
                }
            }

            if (slotInfo.deviceHolding.HasValue)
            {
                if (DeviceHandler.Instance.CheckCanUpgrade(slotInfo.deviceHolding.Value))
                {
                    redDotNotify[2].SetActive(true);
                }
                else
                {
                    redDotNotify[2].SetActive(false);
                }
            }
        }
    }

    #endregion

    #region Handle UI Control

    public void Back()
    {
        // Ignored while the preview scene loads, as Esc-back is turned off for the same span.
        if (!isLoadingPreview)
        {
            ZUIManager.Instance.Back();
        }
    }

    public void OpenPanelShopGem()
    {
        ZUIManager.Instance.OpenPopup("UI-PanelShop");
        // Reads CurActivePopup straight after OpenPopup and forces shop tab 3; both gold and gem
        // shortfalls come here.
        ZUIManager.Instance.CurActivePopup.GetComponent<PanelShop>().ForceOpenTabShop(3);
    }

    private void OpenPanelShopContainer()
    {
        ZUIManager.Instance.OpenPopup("UI-PanelShop");
        // Craft shortfalls come here, forcing shop tab 1.
        ZUIManager.Instance.CurActivePopup.GetComponent<PanelShop>().ForceOpenTabShop(1);
    }

    public void OpenPanelShopEnergy()
    {
        ZUIManager.Instance.OpenPopup("UI-ShopEnergy");
    }

    #endregion

    #region Event Handle Upgrade Fail

    private void OnUpgradeAircraftFail(AircraftKind kind, GameUnit gameUnit, int shortfall)
    {
        // Only a failure for the kind whose tab is showing opens a popup; a failure while another
        // tab is shown, or while the screen is hidden, is ignored.
        if (upgradeTabs[0].activeInHierarchy)
        {
            AutoOpenPopupNotEnough(gameUnit);
        }
    }

    private void OnUpgradeWingmanFail(WingmanKind kind, GameUnit gameUnit, int shortfall)
    {
        if (upgradeTabs[1].activeInHierarchy)
        {
            AutoOpenPopupNotEnough(gameUnit);
        }
    }

    private void OnUpgradeDeviceFail(DeviceKind kind, GameUnit gameUnit, int shortfall)
    {
        if (upgradeTabs[2].activeInHierarchy)
        {
            AutoOpenPopupNotEnough(gameUnit);
        }
    }

    public void AutoOpenPopupNotEnough(GameUnit gameUnit)
    {
        // One popup serves all three cases: its texts are rewritten and the shop button's
        // listeners replaced, so only the latest destination runs.
        if (gameUnit == GameUnit.Money)
        {
            var originalDescription = "Not enough gold";
            txtTitlePopupMoney.SetText(originalDescription);
            txtDescriptionPopupMoney.SetText(originalDescription + " <sprite=2>");
            ZUIManager.Instance.OpenPopup(popNotEnoughMoney);

            btnOpenShopMoney.onClick.RemoveAllListeners();
            btnOpenShopMoney.onClick.AddListener(() =>
            {
                // Backs out of the popup first, then opens the shop.
                ZUIManager.Instance.Back();
                OpenPanelShopGem();
            });
        }
        else if (gameUnit == GameUnit.Gem)
        {
            var originalDescription = "Not enough gem";
            txtTitlePopupMoney.SetText(originalDescription);
            txtDescriptionPopupMoney.SetText(originalDescription + " <sprite=3>");
            ZUIManager.Instance.OpenPopup(popNotEnoughMoney);

            btnOpenShopMoney.onClick.RemoveAllListeners();
            btnOpenShopMoney.onClick.AddListener(() =>
            {
                ZUIManager.Instance.Back();
                OpenPanelShopGem();
            });
        }
        else if (gameUnit == GameUnit.CraftAircraft || gameUnit == GameUnit.CraftWingman ||
                 gameUnit == GameUnit.CraftDevice)
        {
            var originalDescription = "Not enough craft";
            txtTitlePopupMoney.SetText(originalDescription);
            txtDescriptionPopupMoney.SetText(originalDescription + " <sprite=5>");
            ZUIManager.Instance.OpenPopup(popNotEnoughMoney);

            btnOpenShopMoney.onClick.RemoveAllListeners();
            btnOpenShopMoney.onClick.AddListener(() =>
            {
                ZUIManager.Instance.Back();
                OpenPanelShopContainer();
            });
        }
    }

    #endregion

    #region Preview Async Load Spread Attack

    public void LoadingPreviewSpreadAttack()
    {
        // The popup opens at once; the coroutine spreads the load over later frames.
        ZUIManager.Instance.OpenPopup(popupPreviewSpreadAttack);
        StartCoroutine(TimerAsyncPreviewSpreadAttack());
    }


    private AsyncOperation asyncPreviewSpreadAttack;
    private bool isLoadingPreview;

    private IEnumerator TimerAsyncPreviewSpreadAttack()
    {
        // Esc-back and Back are blocked for the whole load and restored once the scene is allowed
        // to activate.
        ZUIManager.Instance.EscIsBack = false;

        isLoadingPreview = true;
        cameraWatchPreview.SetActive(true);
        loadingPreviewSpreadAttack.SetActive(true);

        // The load starts 0.25 s after the loading UI is shown.
        yield return new WaitForSeconds(0.25f);
        asyncPreviewSpreadAttack =
            SceneManager.LoadSceneAsync("PreivewSpreadAttack", LoadSceneMode.Additive);
        // With activation off, Unity holds progress at 0.9 until allowSceneActivation is set, so
        // the loop waits for 0.9, not isDone.
        asyncPreviewSpreadAttack.allowSceneActivation = false;

        while (asyncPreviewSpreadAttack.progress < 0.9f)
        {
            yield return null;
        }

        yield return new WaitForEndOfFrame();

        loadingPreviewSpreadAttack.SetActive(false);
        asyncPreviewSpreadAttack.allowSceneActivation = true;

        ZUIManager.Instance.EscIsBack = true;

        isLoadingPreview = false;
        GC.Collect();
    }

    public void ClosePreviewSpreadAttack()
    {
        cameraWatchPreview.SetActive(false);
        // The scene is unloaded only once its load and activation are done; earlier, only the
        // camera is hidden. A preview must have been started before, or asyncPreviewSpreadAttack
        // is unset.
        if (asyncPreviewSpreadAttack.isDone)
        {
            SceneManager.UnloadSceneAsync("PreivewSpreadAttack");
        }
    }

    #endregion
}
