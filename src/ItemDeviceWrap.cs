/*
 * Drives the shared detail panel of a device selection screen, using one of several scrolling
 * wraps. The wrap whose RectTransform sits exactly at the middle x becomes the selected device and
 * writes into the shared UISelectDeviceManager: stats, rank sliders, skill icons, cost text and
 * the try, upgrade, buy, craft and use buttons. Awake subscribes to
 * DeviceHandler.OnUpgradedSuccess and OnDestroy removes it. SetupUIGlobal clears every button
 * listener before adding new ones, and purchase handlers call it again through BuySuccessDevice
 * before SelectedDevice refreshes each slot item. SetupUISelf separately swaps which spine model
 * this wrap shows.
 */
using System;
using UnityEngine;
using MoreMountains.Tools;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;
using Coffee.UIExtensions;
using Sirenix.OdinInspector;

public class ItemDeviceWrap : MonoBehaviour
{
    /// <summary>
    /// Shared manager whose buttons, texts, sliders, device cache and slot list this wrap writes
    /// into; other wraps write into the same widgets.
    /// </summary>
    public UISelectDeviceManager uiSelectDeviceManager;
    /// <summary>
    /// Index into uiSelectDeviceManager.listDeviceInfoCache for the device this wrap shows; Awake
    /// sets it to -1, so it must be assigned before SetupUIGlobal or SetupUISelf index the cache
    /// with it.
    /// </summary>
    [DisplayAsString, LabelText("Index Device")]
    public int tempIndexDevice;
    /// <summary>
    /// Anchored x that marks the centered wrap; ResetIndexWrap, OnUpgradedSuccess and ForceChangeUI
    /// compare against it with exact float equality, so only a wrap placed exactly at 750 counts as
    /// centered.
    /// </summary>
    private float posXMiddle = 750;

    private RectTransform itemRect;

    /// <summary>
    /// Set true when the next upgrade costs Money and false for any other unit, in both
    /// SetupUIGlobal and OnUpgradedSuccess.
    /// </summary>
    private bool upgradeByMoney = true;

    /// <summary>
    /// Holds the running shake tween on the manager's transform; its OnComplete sets it back to
    /// null, so a new shake starts only once the stored one has finished.
    /// </summary>
    private Tweener tweenShakeTab;

    [Header("Slot Resourse Device Spine")]
    public RectTransform rootStorePlane;
    /// <summary>
    /// Indexed by (int)DeviceKind in SetupUISelf, so its order has to follow the enum values.
    /// </summary>
    public RectTransform[] spinePlane;
    /// <summary>
    /// The spine model currently shown, remembered so SetupUISelf can hide it before showing the
    /// next one.
    /// </summary>
    private RectTransform tempDevice;

    #region AWAKE + ON DESTROY
    # region AWAKE
    private void Awake()
    {
        // Cached once because every centered check reads anchoredPosition3D from it.
        itemRect = GetComponent<RectTransform>();
        tempIndexDevice = -1;
        // Static event, so the subscription outlives this object unless OnDestroy removes it;
        // every wrap gets the callback and OnUpgradedSuccess filters to the centered one.
        DeviceHandler.OnUpgradedSuccess += OnUpgradedSuccess;
    }
    # endregion

    # region ON DESTROY
    private void OnDestroy()
    {
        DeviceHandler.OnUpgradedSuccess -= OnUpgradedSuccess;
    }
    # endregion
    #endregion

    #region OTHER
    # region RESET WRAP INDEX
    /// <summary>
    /// Reset Wrap Index = Setup UI
    /// </summary>
    public void ResetIndexWrap()
    {
        // Only the centered wrap claims the selection, and only when its index differs, so
        // re-centering the same device does not rebuild the panel.
        if (itemRect.anchoredPosition3D.x == posXMiddle)
        {
            if (uiSelectDeviceManager.indexSelectDevice != tempIndexDevice)
            {
                // The manager index is updated first, then the shared panel is rebuilt from this
                // wrap's device, and this wrap is stored in slot 2 of itemCraftWrap.
                uiSelectDeviceManager.indexSelectDevice = this.tempIndexDevice;
                SetupUIGlobal();
                uiSelectDeviceManager.itemCraftWrap[2] = this;
            }
        }
        else
        {
            ActiveDelayResetIndexWrap();
        }
    }
    # endregion

    # region ACTIVE - DELAY RESET INDEX WRAP
    public void ActiveDelayResetIndexWrap()
    {
        // Schedules DelayResetIndexWrap 0.03 seconds later through a DOTween virtual delayed call
        // instead of running it right away.
        DOVirtual.DelayedCall(0.03f, () =>
        {
            DelayResetIndexWrap();
        });
    }

    private void DelayResetIndexWrap()
    {
      
    }
    # endregion

    # region SETUP UIGLOBAL + POSITONSELECTED ITEM PLANE
    /// <summary>
    /// Rebuilds the shared panel from the device at tempIndexDevice: clears six button listeners,
    /// sets skill icons by rank, fills stats and cost, then wires the buttons that match the device
    /// state. Each handler closes over the local deviceInfo, deviceKind and prices, so it stays
    /// bound to this device until the next call removes it.
    /// </summary>
    public void SetupUIGlobal()
    {
        // data & info userdata
        uiSelectDeviceManager.btnTryItNow.onClick.RemoveAllListeners();
        // Clearing all six buttons first, together with btnTryItNow above, keeps repeated calls
        // from stacking handlers that would fire for a device shown earlier.
        uiSelectDeviceManager.btnUpgrade.onClick.RemoveAllListeners();
        uiSelectDeviceManager.btnUseDevice.onClick.RemoveAllListeners();
        uiSelectDeviceManager.btnBuyPlaneByGem.onClick.RemoveAllListeners();
        uiSelectDeviceManager.btnBuyPlaneByGold.onClick.RemoveAllListeners();
        uiSelectDeviceManager.btnCraftPlane.onClick.RemoveAllListeners();
        // Indexing fails here if tempIndexDevice is still -1 or outside the cache.
        DeviceInfo deviceInfo = uiSelectDeviceManager.listDeviceInfoCache[tempIndexDevice];
        DeviceKind deviceKind = deviceInfo.id;
        int level = deviceInfo.GetLevel();
        // Stats at the current and the next level; their difference becomes the green gain, so
        // power 120 now and 150 next shows as 120+30.
        DeviceUpgradeInfoFake deviceInfoFake = DeviceUpgradeInfoWrapper.GetUpgradeInfoFake(deviceKind, level);
        DeviceUpgradeInfoFake nextDeviceInfoFake = DeviceUpgradeInfoWrapper.GetUpgradeInfoFake(deviceKind, level + 1);
        // The cost is looked up from the next level alone, with no device kind.
        GameUnitAndValue gameUnit = DeviceUpgradeInfoWrapper.GetGameUnitToUpgrade(level + 1);


        int rank = deviceInfo.GetRank();
        // Rank opens skill icons 1 to 3 in steps: rank 7 or more opens all three, 5 to 6 the first
        // two, 3 to 4 only icon 1, below 3 none. Open icons take spriteNewUpgradeSkills and closed
        // ones spriteNewUpgradeSkillLocks, with iconLockSkills[k] shown while icon k+1 is closed.
        // Rank 5, for example, opens icons 1 and 2 and keeps lock icon 2 on. Icon 0 is not touched
        // here.
        if (rank >= 7)
        {
            uiSelectDeviceManager.imgNewUpgradeSkills[1].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[6];
            uiSelectDeviceManager.imgNewUpgradeSkills[2].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[7];
            uiSelectDeviceManager.imgNewUpgradeSkills[3].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[6];
            uiSelectDeviceManager.iconLockSkills[0].gameObject.SetActive(false);
            uiSelectDeviceManager.iconLockSkills[1].gameObject.SetActive(false);
            uiSelectDeviceManager.iconLockSkills[2].gameObject.SetActive(false);
        }
        else if (rank >= 5)
        {
            uiSelectDeviceManager.imgNewUpgradeSkills[1].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[6];
            uiSelectDeviceManager.imgNewUpgradeSkills[2].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[7];
            uiSelectDeviceManager.imgNewUpgradeSkills[3].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkillLocks[6];
            uiSelectDeviceManager.iconLockSkills[0].gameObject.SetActive(false);
            uiSelectDeviceManager.iconLockSkills[1].gameObject.SetActive(false);
            uiSelectDeviceManager.iconLockSkills[2].gameObject.SetActive(true);
        }
        else if (rank >= 3)
        {
            uiSelectDeviceManager.imgNewUpgradeSkills[1].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[6];
            uiSelectDeviceManager.imgNewUpgradeSkills[2].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkillLocks[7];
            uiSelectDeviceManager.imgNewUpgradeSkills[3].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkillLocks[6];
            uiSelectDeviceManager.iconLockSkills[0].gameObject.SetActive(false);
            uiSelectDeviceManager.iconLockSkills[1].gameObject.SetActive(true);
            uiSelectDeviceManager.iconLockSkills[2].gameObject.SetActive(true);
        }
        else///< < 3
        {
            uiSelectDeviceManager.imgNewUpgradeSkills[1].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkillLocks[6];
            uiSelectDeviceManager.imgNewUpgradeSkills[2].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkillLocks[7];
            uiSelectDeviceManager.imgNewUpgradeSkills[3].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkillLocks[6];
            uiSelectDeviceManager.iconLockSkills[0].gameObject.SetActive(true);
            uiSelectDeviceManager.iconLockSkills[1].gameObject.SetActive(true);
            uiSelectDeviceManager.iconLockSkills[2].gameObject.SetActive(true);
        }

        // Resizes each icon to the native size of the sprite just assigned.
        uiSelectDeviceManager.imgNewUpgradeSkills[1].image.SetNativeSize();
        uiSelectDeviceManager.imgNewUpgradeSkills[2].image.SetNativeSize();
        uiSelectDeviceManager.imgNewUpgradeSkills[3].image.SetNativeSize();
        string kindSkill = "Device";

        // When run, builds for every skill icon an action that shows that icon's info at its
        // position, read at that moment, and hands all actions and positions to
        // UIPopupInfoMini.OnClickBtnOpenNewSkill.
        System.Action funcOpenNewSkillToPopupMini = delegate
        {
            System.Action[] actionList = new System.Action[uiSelectDeviceManager.imgNewUpgradeSkills.Length];

            Vector3[] pos = new Vector3[actionList.Length];
            for (int x = 0; x < actionList.Length; x++)
            {
                // Copies the loop variable so each delegate captures its own index rather than the
                // final value of x.
                int index = x;
                pos[index] = uiSelectDeviceManager.imgNewUpgradeSkills[index].transform.position;
                actionList[index] = delegate
                {
                    Singleton<UIPopupInfoMini>.Instance.ShowInfoSkill(kindSkill, index, pos[index], true);
                };
            }
            Singleton<UIPopupInfoMini>.Instance.OnClickBtnOpenNewSkill(actionList, pos);
        };

        for (int i = 0; i < uiSelectDeviceManager.imgNewUpgradeSkills.Length; i++)
        {

            // Per-iteration copy so each click listener shows its own skill index.
            int index = i;

            uiSelectDeviceManager.imgNewUpgradeSkills[index].onClick.RemoveAllListeners();
            // A click force-opens the popup, shows the clicked skill, then registers the whole
            // icon set through funcOpenNewSkillToPopupMini; listeners are removed first because
            // these icons are shared across wraps.
            uiSelectDeviceManager.imgNewUpgradeSkills[index].onClick.AddListener(delegate
            {
                UIPopupInfoMini.ForceOpen();

                Singleton<UIPopupInfoMini>.Instance.ShowInfoSkill(kindSkill, index, uiSelectDeviceManager.imgNewUpgradeSkills[index].transform.position, true);

                funcOpenNewSkillToPopupMini.Invoke();
            });
        }

        // name equipment
        uiSelectDeviceManager.txtNameDevice.SetText(deviceInfo.name);

        // value upgrade info

        if (deviceInfo.isMaxLevel())
        {
            // At max level only current values are shown, with no gain, and no upgrade listener is
            // added, so btnUpgrade keeps no handler after the clearing above.
            SetInfoValue(new double[]
            {
                deviceInfoFake.power,
                deviceInfoFake.damage,
                deviceInfoFake.dps,
                deviceInfoFake.duration,
            });
            uiSelectDeviceManager.sliderBarStar.value = deviceInfo.GetRank();
            uiSelectDeviceManager.sliderBarLevel.value = deviceInfo.GetSubrank();
            uiSelectDeviceManager.txtValueUpgrade.SetText("Max Upgrade");
        }
        else
        {
            // Gains follow the same order as the values (power, damage, dps, duration);
            // SetInfoValue pairs them by index with txtValueInfos.
            SetInfoValue(new double[]
            {
                deviceInfoFake.power,
                deviceInfoFake.damage,
                deviceInfoFake.dps,
                deviceInfoFake.duration,
            },
            new double[]
            {
                nextDeviceInfoFake.power - deviceInfoFake.power,
                nextDeviceInfoFake.damage - deviceInfoFake.damage,
                nextDeviceInfoFake.dps - deviceInfoFake.dps,
                nextDeviceInfoFake.duration - deviceInfoFake.duration,
            });
            uiSelectDeviceManager.sliderBarStar.value = deviceInfo.GetRank();
            uiSelectDeviceManager.sliderBarLevel.value = deviceInfo.GetSubrank();

            // Upgrade or Try is wired only when the manager's slot is unlocked; otherwise both
            // buttons keep their previous active state with no listeners.
            if (uiSelectDeviceManager.slotInfo.isUnlocked)
            {
                if (deviceInfo.state == EquipmentState.Bought)
                {


                    // DeviceHandler.Upgrade reports success; on success the slot view is notified,
                    // while the stats refresh happens in OnUpgradedSuccess when DeviceHandler
                    // raises its event.
                    uiSelectDeviceManager.btnUpgrade.onClick.AddListener(delegate
                    {
                        if (DeviceHandler.Instance.Upgrade(deviceKind))
                        {
                            uiSelectDeviceManager.uiSlotUpgrade.SlotNotify();
                        }

                    });

                    // A Money cost is labelled upgrade with sprite 2, and any other unit is
                    // labelled promote with sprite 8.
                    if (gameUnit.kind == GameUnit.Money)
                    {
                        upgradeByMoney = true;
                        uiSelectDeviceManager.txtValueUpgrade.SetText("upgrade <sprite=2> {0}", gameUnit.value);
                    }
                    else
                    {
                        upgradeByMoney = false;
                        uiSelectDeviceManager.txtValueUpgrade.SetText("promote <sprite=8> {0}", gameUnit.value);
                    }
                    uiSelectDeviceManager.btnUpgrade.gameObject.SetActive(true);
                    uiSelectDeviceManager.btnTryItNow.gameObject.SetActive(false);
                }
                else
                {
                    uiSelectDeviceManager.btnUpgrade.gameObject.SetActive(false);
                    // A device not yet bought gets the Try button instead, which loads a scene
                    // from GameStatistic.TryEquipment with the device kind passed as an int.
                    uiSelectDeviceManager.btnTryItNow.gameObject.SetActive(true);

                    uiSelectDeviceManager.btnTryItNow.onClick.AddListener(delegate
                    {

                        Singleton<LoadingManager>.Instance.LoadingSceneWithAnimation(PersistentSingleton<GameStatistic>.Instance.TryEquipment(TryEquipment.TryDevice, (int)deviceKind));
                    });
                }
            }
        }


        // show Module and GoldenModule count
        uiSelectDeviceManager.txtCountModule.SetText("{0}", deviceInfo.moduleNumber);
        // The golden module count comes from the global GameUnitWrapper, not from this device.
        uiSelectDeviceManager.txtCountGoldenModule.SetText("{0}", Singleton<GameUnitWrapper>.Instance.ModuleGoldenDevice);
        if (uiSelectDeviceManager.slotInfo.isUnlocked)
        {
            // Picks the bottom plane by state: Locking shows the rank needed, Unlocked picks gold
            // and gem purchase, craft, or event, and Bought shows Selected or Use. Any other state
            // leaves the plane as it was.
            switch (deviceInfo.state)
            {
                case EquipmentState.Locking:
                    uiSelectDeviceManager.CheckStatePlane(StatePlaneUpgrade.Lock);
                    // The sprite array is indexed directly by the required user rank, so it must
                    // cover every value GetUserRankToUnlock returns.
                    uiSelectDeviceManager.imgRankUnlockDevice.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconRankUnlockAircraft[deviceInfo.GetUserRankToUnlock()];
                    uiSelectDeviceManager.imgRankUnlockDevice.SetNativeSize();
                    break;
                case EquipmentState.Unlocked:
                    if (deviceInfo.GetBuildState() == EquipmentBuildState.Gold)
                    {
                        uiSelectDeviceManager.CheckStatePlane(StatePlaneUpgrade.Sell);

                        // Prices are read once while building; the handlers charge these captured
                        // values.
                        int priceGem = deviceInfo.GetGemToBuy();
                        int priceGold = deviceInfo.GetMoneyToBuy();
                        uiSelectDeviceManager.txtValueBuyGem.SetText("{0} <sprite=3>", priceGem);
                        uiSelectDeviceManager.txtValueBuyGold.SetText("{0} <sprite=2>", priceGold);
                        uiSelectDeviceManager.btnBuyPlaneByGem.onClick.AddListener(delegate
                        {
                            // MinusGem returning false opens the not-enough popup; on success Buy
                            // runs, BuySuccessDevice rebuilds the panel (clearing these very
                            // listeners), then SelectedDevice refreshes every slot item.
                            if (Singleton<GameUnitWrapper>.Instance.MinusGem(priceGem))
                            {
                                Debug.Log("Buy Device By Gem " + priceGem);
                                deviceInfo.Buy();
                                BuySuccessDevice();
                                SelectedDevice(deviceKind);
                            }
                            else
                            {
                                uiSelectDeviceManager.uiSlotUpgrade.AutoOpenPopupNotEnough(GameUnit.Gem);
                            }
                        });
                        uiSelectDeviceManager.btnBuyPlaneByGold.onClick.AddListener(delegate
                        {
                            if (Singleton<GameUnitWrapper>.Instance.MinusMoney(priceGold))
                            {
                                Debug.Log("Buy Device By Gold " + priceGold);
                                deviceInfo.Buy();
                                BuySuccessDevice();
                                SelectedDevice(deviceKind);
                            }
                            else
                            {
                                uiSelectDeviceManager.uiSlotUpgrade.AutoOpenPopupNotEnough(GameUnit.Money);
                            }
                        });
                    }
                    else if (deviceInfo.GetBuildState() == EquipmentBuildState.Craft)// also can craft
                    {
                        uiSelectDeviceManager.CheckStatePlane(StatePlaneUpgrade.Craft);
                        uiSelectDeviceManager.txtValueModuleCraft.SetText("{0}/{1} <sprite=5>",
                                                                         deviceInfo.craftNumber,
                                                                         deviceInfo.GetCraftToCombine());
                        uiSelectDeviceManager.btnCraftPlane.onClick.AddListener(delegate
                        {
                            // Crafting only compares counts and deducts nothing in this handler: 8
                            // of 10 opens the not-enough popup, 10 of 10 buys.
                            if (deviceInfo.craftNumber >= deviceInfo.GetCraftToCombine())
                            {
                                Debug.Log("Buy Device By Craft " + deviceInfo.craftNumber);
                                deviceInfo.Buy();
                                BuySuccessDevice();
                                SelectedDevice(deviceKind);

                            }
                            else
                            {
                                uiSelectDeviceManager.uiSlotUpgrade.AutoOpenPopupNotEnough(GameUnit.CraftDevice);
                            }
                        });
                    }
                    else ///< GetBuildState() == None ==> Event
                    {
                        // Only Snowball sets the event text; other event devices keep whatever the
                        // label already held.
                        if (deviceInfo.id == DeviceKind.Snowball)
                        {
                            uiSelectDeviceManager.txtDescriptionLockEvent.SetText("Unlock at event");
                        }

                        uiSelectDeviceManager.CheckStatePlane(StatePlaneUpgrade.Event);
                    }
                    break;
                case EquipmentState.Bought:

                    // Shows Selected when the manager's slot already uses this device; otherwise
                    // offers Use.
                    if (uiSelectDeviceManager.slotInfo.CheckUsingDeviceKind(deviceKind))
                    {
                        uiSelectDeviceManager.CheckStatePlane(StatePlaneUpgrade.Selected);
                    }
                    else
                    {
                        uiSelectDeviceManager.CheckStatePlane(StatePlaneUpgrade.Bought);

                        uiSelectDeviceManager.txtUseDevice.SetText("USE");
                        // Use plays the effect, shows a popup, switches the plane to Selected,
                        // equips the device into the manager's slot through SlotHandler, then
                        // refreshes the slot items so their slot numbers update.
                        uiSelectDeviceManager.btnUseDevice.onClick.AddListener(() =>
                        {
                            Debug.Log("Used Device : " + deviceInfo.id);
                            uiSelectDeviceManager.uiSlotUpgrade.PoolEffectUsePlane();
                            Singleton<PopupBounce>.Instance.SetContentPopupBounce("Device Selected");
                            uiSelectDeviceManager.CheckStatePlane(StatePlaneUpgrade.Selected);
                            Singleton<SlotHandler>.Instance.EquipDevice(uiSelectDeviceManager.slotInfo.id, deviceKind);
                            SelectedDevice(deviceKind);
                        });
                    }
                    break;
                default:
                    break;
            }
        }
    }
    # endregion

    # region ON UPGRADED SUCCESS
    /// <summary>
    /// Runs on every wrap, but only the centered one reacts. It reloads the device by kind from
    /// DeviceHandler rather than from the cache, redoes stats, sliders, cost text and effect, and
    /// rebinds no buttons.
    /// </summary>
    private void OnUpgradedSuccess(DeviceKind deviceKind)
    {
        if (itemRect.anchoredPosition3D.x != posXMiddle)
        {
            return;
        }
        DeviceInfo deviceInfo = DeviceHandler.Instance.GetDeviceInfo(deviceKind);
        int level = deviceInfo.GetLevel();
        DeviceUpgradeInfoFake deviceInfoFake = DeviceUpgradeInfoWrapper.GetUpgradeInfoFake(deviceKind, level);
        DeviceUpgradeInfoFake nextDeviceInfoFake = DeviceUpgradeInfoWrapper.GetUpgradeInfoFake(deviceKind, level + 1);
        GameUnitAndValue gameUnit = DeviceUpgradeInfoWrapper.GetGameUnitToUpgrade(level + 1);

        if (deviceInfo.isMaxLevel())
        {
            // At max level the upgrade listener is removed so further clicks no longer call
            // Upgrade.
            uiSelectDeviceManager.btnUpgrade.onClick.RemoveAllListeners();

            SetInfoValue(new double[]
            {
                deviceInfoFake.power,
                deviceInfoFake.damage,
                deviceInfoFake.dps,
                deviceInfoFake.duration,
            });
            uiSelectDeviceManager.sliderBarStar.value = deviceInfo.GetRank();
            uiSelectDeviceManager.sliderBarLevel.value = deviceInfo.GetSubrank();
            uiSelectDeviceManager.txtValueUpgrade.SetText("Max Upgrade");
            uiSelectDeviceManager.uiSlotUpgrade.PoolEffectUpgrade(UpgradeKind.Upgrade);
        }
        else
        {
            SetInfoValue(new double[]
            {
                deviceInfoFake.power,
                deviceInfoFake.damage,
                deviceInfoFake.dps,
                deviceInfoFake.duration,
            },
            new double[]
            {
                nextDeviceInfoFake.power - deviceInfoFake.power,
                nextDeviceInfoFake.damage - deviceInfoFake.damage,
                nextDeviceInfoFake.dps - deviceInfoFake.dps,
                nextDeviceInfoFake.duration - deviceInfoFake.duration,
            });
            uiSelectDeviceManager.sliderBarStar.value = deviceInfo.GetRank();
            uiSelectDeviceManager.sliderBarLevel.value = deviceInfo.GetSubrank();

            if (gameUnit.kind == GameUnit.Money)
            {
                upgradeByMoney = true;
                uiSelectDeviceManager.txtValueUpgrade.SetText("upgrade <sprite=2> {0}", gameUnit.value);
            }
            else
            {
                upgradeByMoney = false;
                uiSelectDeviceManager.txtValueUpgrade.SetText("promote <sprite=8> {0}", gameUnit.value);
            }
            uiSelectDeviceManager.uiSlotUpgrade.PoolEffectUpgrade(UpgradeKind.Upgrade);
        }

        if (tweenShakeTab == null)
        {
            tweenShakeTab.ForceInit();
            // Shakes the manager's transform for 0.3 seconds with strength 15 on x and y and
            // vibrato 40; OnComplete clears the field so a later upgrade can shake again.
            tweenShakeTab = uiSelectDeviceManager.transform.DOShakePosition(0.3f, new Vector3(15, 15, 0), 40).OnComplete(() =>
            {
                tweenShakeTab = null;
            });
        }
    }
    # endregion

    # region SET INFO VALUE + COMPARE
    /// <summary>
    /// Writes each value into txtValueInfos[i], hiding its parent row when the value is 0 or below;
    /// txtValueInfos needs at least as many entries as arrayValue, and extra entries stay
    /// untouched.
    /// </summary>
    private void SetInfoValue(double[] arrayValue)
    {
        for (int i = 0; i < arrayValue.Length; i++)
        {
            if (arrayValue[i] > 0)
            {
                uiSelectDeviceManager.txtValueInfos[i].transform.parent.gameObject.SetActive(true);
            }
            else
            {
                uiSelectDeviceManager.txtValueInfos[i].transform.parent.gameObject.SetActive(false);
            }
            uiSelectDeviceManager.txtValueInfos[i].SetText("" + arrayValue[i]);
        }
    }

    /// <summary>
    /// Row visibility depends on the current value only; the gain is appended in green after a plus
    /// sign, so value 120 and gain 30 become 120+30.
    /// </summary>
    private void SetInfoValue(double[] arrayValue, double[] arrayGain)
    {
        for (int i = 0; i < arrayValue.Length; i++)
        {
            if (arrayValue[i] > 0)
            {
                uiSelectDeviceManager.txtValueInfos[i].transform.parent.gameObject.SetActive(true);
            }
            else
            {
                uiSelectDeviceManager.txtValueInfos[i].transform.parent.gameObject.SetActive(false);
            }
            uiSelectDeviceManager.txtValueInfos[i].SetText($"{arrayValue[i]}<color=#C9F47C>+{arrayGain[i]}</color>");
        }
    }
    # endregion

    # region BUY SUCCESS DEVICE => RESET
    /// <summary>
    /// Rebuilds the whole panel after a purchase so the state-driven plane and buttons follow the
    /// device's new state.
    /// </summary>
    private void BuySuccessDevice()
    {
        Debug.Log("Buy Device Successfully");
        SetupUIGlobal();
    }
    # endregion

    # region SELECTED DEVICE
    /// <summary>
    /// Refreshes the state tint and slot number of every registered slot item; an empty list does
    /// nothing.
    /// </summary>
    private void SelectedDevice(DeviceKind deviceKind)
    {
        int num = uiSelectDeviceManager.lstItemSlotDevice.Count;
        if (num > 0)
        {
            for (int i = 0; i < num; i++)
            {
                uiSelectDeviceManager.lstItemSlotDevice[i].SetupStateDevice();
                uiSelectDeviceManager.lstItemSlotDevice[i].SetupSlotSelected(deviceKind);
            }
        }
    }
    # endregion

    # region FORCE CHANGE UI + SETUP UI = PLANE SELF
    /// <summary>
    /// Only a wrap off the center accepts a forced index; the centered wrap keeps its device and
    /// the shared panel.
    /// </summary>
    public void ForceChangeUI(int index)
    {
        if (itemRect.anchoredPosition3D.x != posXMiddle)
        {
            tempIndexDevice = index;
            SetupUISelf();
        }
    }

    /// <summary>
    /// Hides the previous spine model and shows the one for the device at tempIndexDevice, picked
    /// by its enum value.
    /// </summary>
    public void SetupUISelf()
    {
        // forece active   device
        if (tempDevice != null)
        {
            tempDevice.gameObject.SetActive(false);
        }

        var deviceInfo = uiSelectDeviceManager.listDeviceInfoCache[tempIndexDevice];
        DeviceKind id = deviceInfo.id;
        tempDevice = spinePlane[(int)id];
        tempDevice.gameObject.SetActive(true);
    }
    # endregion
    #endregion
}
