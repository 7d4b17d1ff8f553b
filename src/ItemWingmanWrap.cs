/*
 * A carousel item in the wingman selection screen, whose anchored x position decides whether it is
 * the centred, active entry. When centred, it writes its wingman index to the shared
 * UISelectWingmanManager and rebuilds that manager's detail panel: stats, rank sliders, skill
 * icons, and listeners for the preview, upgrade or promote, try, buy, craft and use buttons. Every
 * item writes to the same manager widgets, so each rebuild first clears the shared button
 * listeners and then adds closures bound to this item's wingman. A static
 * WingmanHandler.OnUpgradeSuccess subscription refreshes the stats, but only on the centred item.
 * The upgradeByMoney field is shared between the upgrade button's closure and that refresh.
 */
using System;
using DG.Tweening;
using MoreMountains.Tools;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemWingmanWrap : MonoBehaviour
{
    /// <summary>
    /// Owner of the shared detail panel, the cached WingmanInfo list and the list of slot items;
    /// every wrap item reads and writes this one manager.
    /// </summary>
    public UISelectWingmanManager uiSelectWingmanManager;
    /// <summary>
    /// Index into uiSelectWingmanManager.listWingmanInfoCache. Awake sets it to -1, which is not a
    /// valid position, so ForceChangeUI must assign a real index before SetupUIGlobal or
    /// SetupUISelf runs.
    /// </summary>
    [DisplayAsString][LabelText("Index Wingman")] 
    public int tempIndexWingman;
    /// <summary>
    /// Cached in Awake; its anchoredPosition3D.x is compared with posXMiddle to decide whether this
    /// item is the centred one.
    /// </summary>
    private RectTransform itemRect;
    /// <summary>
    /// Holds the running shake tween; its OnComplete callback sets it back to null so a later
    /// upgrade can shake again.
    /// </summary>
    private Tweener tweenShakeTab;
    /// <summary>
    /// X position at which the item counts as centred. Every comparison uses exact float equality,
    /// so an item resting at 749.9 is treated as not centred.
    /// </summary>
    private float posXMiddle                   = 750f;
    
    [Header("Slot Resourse Wingman Spine")] 
    public RectTransform rootStorePlane;
    /// <summary>
    /// Indexed by (int)WingmanKind in SetupUISelf, so it needs an entry for every kind value the
    /// cache can hold.
    /// </summary>
    public RectTransform[] spinePlane;
    /// <summary>
    /// The spine rect shown at the moment; SetupUISelf hides it before showing the next one.
    /// </summary>
    private RectTransform                      tempWingman;
    /// <summary>
    /// True when the next upgrade costs money, false when it is a promote. The upgrade button's
    /// closure reads it at click time, so a change made in OnUpgradedSuccess takes effect without
    /// re-adding the listener.
    /// </summary>
    private bool upgradeByMoney = true;

    private void Awake()
    {
        itemRect      = GetComponent<RectTransform>();
        tempIndexWingman = -1;
        // The event is static, so every instance receives every upgrade; OnDestroy removes the
        // handler so a destroyed item does not stay referenced by the delegate.
        WingmanHandler.OnUpgradeSuccess += OnUpgradedSuccess;
    }

    private void OnDestroy()
    {
        WingmanHandler.OnUpgradeSuccess -= OnUpgradedSuccess;
    }

    public void ResetIndexWrap()
    {
        // Only the centred item may push its index to the manager.
        if (itemRect.anchoredPosition3D.x == posXMiddle)
        {
            // The panel is rebuilt only when the selection actually changes, so repeated calls
            // while centred do not redo the work.
            if (uiSelectWingmanManager.indexSelectWingman != tempIndexWingman)
            {
                uiSelectWingmanManager.indexSelectWingman = tempIndexWingman;
                SetupUIGlobal();
                uiSelectWingmanManager.itemCraftWrap[2] = this;
            }
        }
        else
        {
            ActiveDelayResetIndexWrap();
        }
    }

    public void ActiveDelayResetIndexWrap()
    {
        DOVirtual.DelayedCall(0.03f, () => {
            DelayResetIndexWrap();
        });
    }

    private void DelayResetIndexWrap() {}

    public void SetupUIGlobal()
    {
        //UIWingman
        uiSelectWingmanManager.btnPreviewAttack.onClick.RemoveAllListeners();
        // All shared buttons are cleared because the previously centred item left closures bound
        // to its own wingman. Without this, one click would run the handlers of several wingmen.
        uiSelectWingmanManager.btnTryItNow.onClick.RemoveAllListeners();
        uiSelectWingmanManager.btnUpgrade.onClick.RemoveAllListeners();
        uiSelectWingmanManager.btnUseWingman.onClick.RemoveAllListeners();
        uiSelectWingmanManager.btnBuyPlaneByGem.onClick.RemoveAllListeners();
        uiSelectWingmanManager.btnBuyPlaneByGold.onClick.RemoveAllListeners();
        uiSelectWingmanManager.btnCraftPlane.onClick.RemoveAllListeners();
        
        // Everything below is captured from this entry at setup time; the closures keep these
        // locals, not tempIndexWingman.
        WingmanInfo infowingman   = uiSelectWingmanManager.listWingmanInfoCache[tempIndexWingman];
        WingmanKind wingmanKind = infowingman.id;
        int         currentLevel  = infowingman.GetLevel();
        // Stat arrays for the current and next level. Positions 0, 2 and 1 feed txtValueInfo1, 2
        // and 3 in that order.
        int[]       wingmanInfoFake     = WingmanUpgradeInfoWrapper.GetDamagePerHitUpgradeInfoFake(wingmanKind, currentLevel);
        int[]       nextWingmanInfoFake = WingmanUpgradeInfoWrapper.GetDamagePerHitUpgradeInfoFake(wingmanKind, currentLevel + 1);
        // Currency kind and amount for reaching the next level; Item1 selects the money or promote
        // path below.
        Tuple<GameUnit, int> uprgadeUnit = WingmanUpgradeInfoWrapper.GetGameUnitToUpgrade(currentLevel + 1);

        //New Skill
        int rank = infowingman.GetRank();
        // Rank thresholds unlock the skill slots. Rank 7 or more unlocks slots 1–3, rank 5–6
        // unlocks 1–2, rank 3–4 unlocks only 1, and lower ranks unlock none. For rank 5: slots 1
        // and 2 get unlocked sprites, slot 3 gets its lock sprite, and only lock icon 2 is shown.
        if (rank >= 7)
        {
            uiSelectWingmanManager.imgNewUpgradeSkills[1].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[5];
            uiSelectWingmanManager.imgNewUpgradeSkills[2].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[4];
            uiSelectWingmanManager.imgNewUpgradeSkills[3].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[5];
            uiSelectWingmanManager.iconLockSkills[0].gameObject.SetActive(false);
            uiSelectWingmanManager.iconLockSkills[1].gameObject.SetActive(false);
            uiSelectWingmanManager.iconLockSkills[2].gameObject.SetActive(false);
        }
        else if (rank >= 5)
        {
            uiSelectWingmanManager.imgNewUpgradeSkills[1].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[5];
            uiSelectWingmanManager.imgNewUpgradeSkills[2].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[4];
            uiSelectWingmanManager.imgNewUpgradeSkills[3].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkillLocks[5];
            uiSelectWingmanManager.iconLockSkills[0].gameObject.SetActive(false);
            uiSelectWingmanManager.iconLockSkills[1].gameObject.SetActive(false);
            uiSelectWingmanManager.iconLockSkills[2].gameObject.SetActive(true);
        }
        else if (rank >= 3)
        {
            uiSelectWingmanManager.imgNewUpgradeSkills[1].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[5];
            uiSelectWingmanManager.imgNewUpgradeSkills[2].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkillLocks[4];
            uiSelectWingmanManager.imgNewUpgradeSkills[3].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkillLocks[5];
            uiSelectWingmanManager.iconLockSkills[0].gameObject.SetActive(false);
            uiSelectWingmanManager.iconLockSkills[1].gameObject.SetActive(true);
            uiSelectWingmanManager.iconLockSkills[2].gameObject.SetActive(true);
        }
        else
        {
            uiSelectWingmanManager.imgNewUpgradeSkills[1].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkillLocks[5];
            uiSelectWingmanManager.imgNewUpgradeSkills[2].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkillLocks[4];
            uiSelectWingmanManager.imgNewUpgradeSkills[3].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkillLocks[5];
            uiSelectWingmanManager.iconLockSkills[0].gameObject.SetActive(true);
            uiSelectWingmanManager.iconLockSkills[1].gameObject.SetActive(true);
            uiSelectWingmanManager.iconLockSkills[2].gameObject.SetActive(true);
        }
        // Slot 0 is set outside the rank branches, so it shows its unlocked sprite at every rank.
        uiSelectWingmanManager.imgNewUpgradeSkills[0].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[4];

        // Locked and unlocked sprites are swapped above, so each image is resized to its current
        // sprite's native pixel size.
        uiSelectWingmanManager.imgNewUpgradeSkills[0].image.SetNativeSize();
        uiSelectWingmanManager.imgNewUpgradeSkills[1].image.SetNativeSize();
        uiSelectWingmanManager.imgNewUpgradeSkills[2].image.SetNativeSize();
        uiSelectWingmanManager.imgNewUpgradeSkills[3].image.SetNativeSize();
        
        var kindSkill                      = "Wingman";
        // Builds one callback per skill image, plus the world position of each image when the
        // action runs, and hands both arrays to the mini popup.
        var funcOpenNewSkillToPopupMini = new Action(() =>
        {
            var list = new Action[uiSelectWingmanManager.imgNewUpgradeSkills.Length];
            var pos  = new Vector3[list.Length];
            for (int i = 0; i < list.Length; i++)
            {
                // A per-iteration copy is needed because a lambda capturing the for-loop variable
                // would see its final value, Length, in every callback.
                int skillIndex   = i;
                pos[skillIndex] = uiSelectWingmanManager.imgNewUpgradeSkills[skillIndex].transform.position;
                list[skillIndex] = () =>
                {
                    Singleton<UIPopupInfoMini>.Instance.ShowInfoSkill(kindSkill, skillIndex, pos[skillIndex], true);
                };
            }

            Singleton<UIPopupInfoMini>.Instance.OnClickBtnOpenNewSkill(list, pos);
        });
        for (int i = 0; i < uiSelectWingmanManager.imgNewUpgradeSkills.Length; i++)
        {
            int skillIndex = i;
            // SetupUIGlobal runs on every selection change and after each purchase, so old skill
            // listeners are removed before a new one is added.
            uiSelectWingmanManager.imgNewUpgradeSkills[skillIndex].onClick.RemoveAllListeners();
            uiSelectWingmanManager.imgNewUpgradeSkills[skillIndex].onClick.AddListener(() =>
            {
                // Order on click: force the popup open, show the clicked skill at its current
                // position, then pass the full list of skill callbacks.
                UIPopupInfoMini.ForceOpen();
                Singleton<UIPopupInfoMini>.Instance.ShowInfoSkill(kindSkill, skillIndex, uiSelectWingmanManager.imgNewUpgradeSkills[skillIndex].transform.position, true);
                funcOpenNewSkillToPopupMini();
            });
        }

        //Show preview attack type
        if (uiSelectWingmanManager.CheckPreviewAttackKind(wingmanKind) == PreivewSpreadAttack.PreviewAttackKind.Focus)
        {
            // Any kind other than Focus is labelled Spread Attack.
            uiSelectWingmanManager.txtPreviewAttack.SetText("Focus Attack");
        }
        else
        {
            uiSelectWingmanManager.txtPreviewAttack.SetText("Spread Attack");
        }

        // The kind is checked again at click time to fill the preview title and description.
        uiSelectWingmanManager.btnPreviewAttack.onClick.AddListener(() =>
        {
            //Setup txt
            if (uiSelectWingmanManager.CheckPreviewAttackKind(wingmanKind) == PreivewSpreadAttack.PreviewAttackKind.Focus)
            {
                uiSelectWingmanManager.uiSlotUpgrade.txtTitlePreview.SetText("Focus Attack");
                uiSelectWingmanManager.uiSlotUpgrade.txtDescriptionPreview.SetText(
                    "Focus Attack type attacks slow but deal high damage per shot and suitable for taking down high HP enemies");
            }
            else
            {
                uiSelectWingmanManager.uiSlotUpgrade.txtTitlePreview.SetText("Spread Attack");
                uiSelectWingmanManager.uiSlotUpgrade.txtDescriptionPreview.SetText(
                    "Spread Attack type attacks in wide radius and suitable for taking down group of small enemies");
            }

            //Setup Content
            PreivewSpreadAttack.wingmanKind  = wingmanKind;
            PreivewSpreadAttack.typePreview = PreivewSpreadAttack.TypePreview.Wingman;
            // The wingman kind and preview type were written to static fields of
            // PreivewSpreadAttack just before this call.
            uiSelectWingmanManager.uiSlotUpgrade.LoadingPreviewSpreadAttack();
        });
        uiSelectWingmanManager.txtNameWingman.SetText(infowingman.name);
        // At max level no next-level delta is shown and no upgrade listener is added, so
        // btnUpgrade has none after the earlier clear.
        if (infowingman.isMaxLevel())
        {
            uiSelectWingmanManager.txtValueInfo1.SetText("{0}", wingmanInfoFake[0]);
            uiSelectWingmanManager.txtValueInfo2.SetText("{0}", wingmanInfoFake[2]);
            uiSelectWingmanManager.txtValueInfo3.SetText("{0}", wingmanInfoFake[1]);
            uiSelectWingmanManager.sliderBarStar.value  = infowingman.GetRank();
            uiSelectWingmanManager.sliderBarLevel.value = infowingman.GetSubrank();
            uiSelectWingmanManager.txtValueUpgrade.SetText("Max Upgrade");
        }
        else
        {
            // Shows the current value with the gain in green. For example, current 120 and next
            // 135 give "120+15" with "+15" coloured.
            uiSelectWingmanManager.txtValueInfo1.SetText("{0}<color=#C9F47C>+{1}</color>", wingmanInfoFake[0],
                                  nextWingmanInfoFake[0] - wingmanInfoFake[0]);
            uiSelectWingmanManager.txtValueInfo2.SetText("{0}<color=#C9F47C>+{1}</color>", wingmanInfoFake[2],
                                  nextWingmanInfoFake[2] - wingmanInfoFake[2]);
            uiSelectWingmanManager.txtValueInfo3.SetText("{0}<color=#C9F47C>+{1}</color>", wingmanInfoFake[1],
                                  nextWingmanInfoFake[1] - wingmanInfoFake[1]);
            uiSelectWingmanManager.sliderBarStar.value  = infowingman.GetRank();
            uiSelectWingmanManager.sliderBarLevel.value = infowingman.GetSubrank();

            // The upgrade and try buttons are set up only for an unlocked slot and a wingman below
            // max level.
            if (uiSelectWingmanManager.slotInfo.isUnlocked)
            {
                if (infowingman.state == EquipmentState.Bought)
                {
                    // The money path calls WingmanHandler.Upgrade and notifies the slot only when
                    // that returns true. The promote path opens the UI-Promote popup, passes it
                    // the wingman and the panel object, then hides the panel.
                    uiSelectWingmanManager.btnUpgrade.onClick.AddListener(() =>
                    {
                        if (upgradeByMoney)
                        {
                            if (Singleton<WingmanHandler>.Instance.Upgrade(wingmanKind))
                            {
                                uiSelectWingmanManager.uiSlotUpgrade.SlotNotify(null);
                            }
                        }
                        else
                        {
                            ZUIManager.Instance.OpenPopup("UI-Promote");
                            var uiPromote = ZUIManager.Instance.CurActivePopup.GetComponent<UIPromote>();
                            uiPromote.SetupUIPromoteByWingman(infowingman);
                            uiPromote.cacheObjectTabUpgrade = uiSelectWingmanManager.gameObject;
                            uiSelectWingmanManager.gameObject.SetActive(false);
                        }
                    });

                    // Also sets the flag the upgrade closure reads, so the label and the click
                    // behaviour always agree.
                    if (uprgadeUnit.Item1 == GameUnit.Money)
                    {
                        upgradeByMoney = true;
                        uiSelectWingmanManager.txtValueUpgrade.SetText("upgrade <sprite=2> {0}", uprgadeUnit.Item2);
                    }
                    else
                    {
                        upgradeByMoney = false;
                        uiSelectWingmanManager.txtValueUpgrade.SetText("promote <sprite=8> {0}", uprgadeUnit.Item2);
                    }

                    uiSelectWingmanManager.btnUpgrade.gameObject.SetActive(true);
                    uiSelectWingmanManager.btnTryItNow.gameObject.SetActive(false);
                }
                else
                {
                    // A wingman that is not bought offers a trial instead of an upgrade.
                    uiSelectWingmanManager.btnUpgrade.gameObject.SetActive(false);
                    uiSelectWingmanManager.btnTryItNow.gameObject.SetActive(true);
                    uiSelectWingmanManager.btnTryItNow.onClick.AddListener(() =>
                    {
                        Singleton<LoadingManager>.Instance.LoadingSceneWithAnimation(PersistentSingleton<GameStatistic>.Instance.TryEquipment(TryEquipment.TryWingman, (int) wingmanKind));
                    });
                }
            }
        }

        uiSelectWingmanManager.txtCountModule.SetText("{0}", infowingman.moduleNumber);
        uiSelectWingmanManager.txtCountGoldenModule.SetText("{0}", Singleton<GameUnitWrapper>.Instance.ModuleGoldenWingman);
        // The state panel is set only for an unlocked slot. The switch has no default, so any
        // other state leaves the panel as it was.
        if (uiSelectWingmanManager.slotInfo.isUnlocked)
        {
            switch (infowingman.state)
            {
                case EquipmentState.Locking:
                    uiSelectWingmanManager.CheckStatePlane(StatePlaneUpgrade.Lock);
                    // GetUserRankToUnlock picks the sprite index, so it must be within
                    // sprIconRankUnlockAircraft.
                    uiSelectWingmanManager.imgRankUnlockWingman.sprite =
                        PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconRankUnlockAircraft[
                            infowingman.GetUserRankToUnlock()];
                    uiSelectWingmanManager.imgRankUnlockWingman.SetNativeSize();
                    break;
               case EquipmentState.Unlocked:
                    // Build state picks the acquisition panel: Buy shows gem and gold prices,
                    // Craft shows module progress, and anything else shows the event panel.
                    if (infowingman.GetBuildState() == EquipmentBuildState.Buy)
                    {
                        uiSelectWingmanManager.CheckStatePlane(StatePlaneUpgrade.Sell);
                        // Prices are read once at setup; the closures charge these captured values
                        // until SetupUIGlobal runs again.
                        var priceGem   = infowingman.GetGemToBuy();
                        var priceGold = infowingman.GetMoneyToBuy();
                        
                        uiSelectWingmanManager.txtValueBuyGem.SetText("{0} <sprite=3>",priceGem);
                        uiSelectWingmanManager.txtValueBuyGold.SetText("{0} <sprite=2>",priceGold);
                        
                        uiSelectWingmanManager.btnBuyPlaneByGem.onClick.AddListener(() =>
                        {
                            // MinusGem reports whether the charge succeeded. On success the
                            // wingman is bought, the panel rebuilt and the list slots refreshed;
                            // otherwise the not-enough popup for gems opens.
                            if (Singleton<GameUnitWrapper>.Instance.MinusGem(priceGem))
                            {
                                Debug.Log("Buy Wingman By Gem " + priceGem);
                                infowingman.Buy();
                                BuySuccessWingman();
                                SelectedWingman(wingmanKind);
                            }
                            else
                            {
                                uiSelectWingmanManager.uiSlotUpgrade.AutoOpenPopupNotEnough(GameUnit.Gem);
                            }
                        });
                        uiSelectWingmanManager.btnBuyPlaneByGold.onClick.AddListener(() =>
                        {
                            // Same flow as the gem purchase, charged in money and falling back to
                            // the money not-enough popup.
                            if (Singleton<GameUnitWrapper>.Instance.MinusMoney(priceGold))
                            {
                                Debug.Log("Buy Wingman By Gold " + priceGold);
                                infowingman.Buy();
                                BuySuccessWingman();
                                SelectedWingman(wingmanKind);
                            }
                            else
                            {
                                uiSelectWingmanManager.uiSlotUpgrade.AutoOpenPopupNotEnough(GameUnit.Money);
                            }
                        });
                    }
                    else if (infowingman.GetBuildState() == EquipmentBuildState.Craft)
                    {
                        uiSelectWingmanManager.CheckStatePlane(StatePlaneUpgrade.Craft);

                        // Shows collected against required craft modules, for example "3/10"
                        // followed by the module sprite.
                        uiSelectWingmanManager.txtValueModuleCraft.SetText("{0}/{1} <sprite=5>",infowingman.craftNumber,infowingman.GetCraftToCombine());
                        
                        uiSelectWingmanManager.btnCraftPlane.onClick.AddListener(() =>
                        {
                            // Unlike the prices, craftNumber is read at click time, so modules
                            // gained after setup still count.
                            if (infowingman.craftNumber >= infowingman.GetCraftToCombine())
                            {
                                Debug.Log("Buy Wingman By Craft " + infowingman.craftNumber);
                                infowingman.Buy();
                                BuySuccessWingman();
                                SelectedWingman(wingmanKind);
                            }
                            else
                            {
                                uiSelectWingmanManager.uiSlotUpgrade.AutoOpenPopupNotEnough(GameUnit.CraftWingman);
                            }
                        });
                    }
                    else
                    {
                        // Only RyanST sets the description text; other event wingmen keep whatever
                        // text the label already holds.
                        if (infowingman.id == WingmanKind.RyanST)
                        {
                            uiSelectWingmanManager.txtDescriptionLockEvent.SetText("Unlock at event");
                        }
                        uiSelectWingmanManager.CheckStatePlane(StatePlaneUpgrade.Event);
                    }

                    break;
                case EquipmentState.Bought:
                    // A bought wingman shows as Selected when the slot already uses this kind, and
                    // otherwise offers USE.
                    if (uiSelectWingmanManager.slotInfo.CheckUsingWingmanKind(wingmanKind))
                    {
                        uiSelectWingmanManager.CheckStatePlane(StatePlaneUpgrade.Selected);
                    }
                    else
                    {
                        uiSelectWingmanManager.CheckStatePlane(StatePlaneUpgrade.Bought);
                        uiSelectWingmanManager.txtUseWingman.SetText("USE");
                        // On use: play the effect, show a bounce message, mark the panel Selected,
                        // equip the wingman in the manager's slot, and refresh every slot item.
                        uiSelectWingmanManager.btnUseWingman.onClick.AddListener(() =>
                        {
                            Debug.Log("Used Wingman : " + infowingman.id);
                            uiSelectWingmanManager.uiSlotUpgrade.PoolEffectUsePlane();
                            Singleton<PopupBounce>.Instance.SetContentPopupBounce("Wingman Selected");
                            uiSelectWingmanManager.CheckStatePlane(StatePlaneUpgrade.Selected);
                            Singleton<SlotHandler>.Instance.EquipWingman(uiSelectWingmanManager.slotInfo.id
                                                                       , wingmanKind);
                            SelectedWingman(wingmanKind);
                        });
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Every instance receives the event; only the centred one updates the panel. The kind comes
    /// from the event, not from tempIndexWingman.
    /// </summary>
    private void OnUpgradedSuccess(WingmanKind wingmanKind)
    {
        if (itemRect.anchoredPosition3D.x != posXMiddle) return;

        WingmanInfo wingmanInfo  = Singleton<WingmanHandler>.Instance.GetWingmanInfo(wingmanKind);
        int         currentLevel = wingmanInfo.GetLevel();
        int[] wingmanInfoFake = WingmanUpgradeInfoWrapper.GetDamagePerHitUpgradeInfoFake(
            wingmanKind, currentLevel);
        int[] nextWingmanInfoFake = WingmanUpgradeInfoWrapper.GetDamagePerHitUpgradeInfoFake(wingmanKind,
                                  currentLevel + 1);
        Tuple<GameUnit, int> uprgadeUnit = WingmanUpgradeInfoWrapper.GetGameUnitToUpgrade(currentLevel + 1);

        // At max level the upgrade listener is removed, so further clicks do nothing, and the
        // upgrade effect still plays.
        if (wingmanInfo.isMaxLevel())
        {
            uiSelectWingmanManager.btnUpgrade.onClick.RemoveAllListeners();
            uiSelectWingmanManager.txtValueInfo1.SetText("{0}", wingmanInfoFake[0]);
            uiSelectWingmanManager.txtValueInfo2.SetText("{0}", wingmanInfoFake[2]);
            uiSelectWingmanManager.txtValueInfo3.SetText("{0}", wingmanInfoFake[1]);
            uiSelectWingmanManager.sliderBarStar.value  = wingmanInfo.GetRank();
            uiSelectWingmanManager.sliderBarLevel.value = wingmanInfo.GetSubrank();
            uiSelectWingmanManager.txtValueUpgrade.SetText("Max Upgrade");
            uiSelectWingmanManager.uiSlotUpgrade.PoolEffectUpgrade(1);
        }
        else
        {
            uiSelectWingmanManager.txtValueInfo1.SetText("{0}<color=#C9F47C>+{1}</color>", wingmanInfoFake[0],
                                  nextWingmanInfoFake[0] - wingmanInfoFake[0]);
            uiSelectWingmanManager.txtValueInfo2.SetText("{0}<color=#C9F47C>+{1}</color>", wingmanInfoFake[2],
                                  nextWingmanInfoFake[2] - wingmanInfoFake[2]);
            uiSelectWingmanManager.txtValueInfo3.SetText("{0}<color=#C9F47C>+{1}</color>", wingmanInfoFake[1],
                                  nextWingmanInfoFake[1] - wingmanInfoFake[1]);

            uiSelectWingmanManager.sliderBarStar.value  = wingmanInfo.GetRank();
            uiSelectWingmanManager.sliderBarLevel.value = wingmanInfo.GetSubrank();
            // This reads the flag still set for the upgrade that just finished, so the effect
            // plays only after a money upgrade; the flag is updated for the next level below.
            if (upgradeByMoney) uiSelectWingmanManager.uiSlotUpgrade.PoolEffectUpgrade(1);

            if (uprgadeUnit.Item1 == GameUnit.Money)
            {
                upgradeByMoney = true;
                uiSelectWingmanManager.txtValueUpgrade.SetText("upgrade <sprite=2> {0}", uprgadeUnit.Item2);
            }
            else
            {
                upgradeByMoney = false;
                uiSelectWingmanManager.txtValueUpgrade.SetText("promote <sprite=8> {0}", uprgadeUnit.Item2);
            }
        }

        if (tweenShakeTab == null)
        {
            tweenShakeTab.ForceInit();
            // Shakes the manager's transform for 0.3 s with strength 15 on x and y, vibrato 40 and
            // randomness 0.
            tweenShakeTab = uiSelectWingmanManager.transform.DOShakePosition(0.3f, new Vector3(15f, 15f), 40, 0f)
                                                  .OnComplete(() => { tweenShakeTab = null; });
        }
    }

    /// <summary>
    /// A purchase changes the wingman's state, so the whole panel is rebuilt to swap the buy or
    /// craft controls for the bought ones.
    /// </summary>
    private void BuySuccessWingman()
    {
        Debug.Log("Buy Wingman Successfully");
        SetupUIGlobal();
    }

    /// <summary>
    /// Each slot item recomputes its state and then marks which kind is selected. The count check
    /// only skips the loop for an empty list.
    /// </summary>
    private void SelectedWingman(WingmanKind wingmanKind)
    {
        var countWingman = uiSelectWingmanManager.lstItemSlotWingman.Count;
        if (countWingman > 0)
        {
            for (int i = 0; i < countWingman; i++)
            {
                uiSelectWingmanManager.lstItemSlotWingman[i].SetupStateWingman();
                uiSelectWingmanManager.lstItemSlotWingman[i].SetupSlotSelected(wingmanKind);
            }
        }
    }

    public void ForceChangeUI(int index)
    {
        // Only items away from the centre take a new index, so the centred item's panel data is
        // not replaced under it.
        if (itemRect.anchoredPosition3D.x != posXMiddle)
        {
            tempIndexWingman = index;
            SetupUISelf();
        }
    }
    
    /// <summary>
    /// Hides the previous spine first so only one is visible. When the kind is unchanged, the same
    /// rect is hidden and shown again.
    /// </summary>
    public void SetupUISelf()
    {
        if (tempWingman) tempWingman.gameObject.SetActive(false);

        var myWingman = uiSelectWingmanManager.listWingmanInfoCache[tempIndexWingman].id;

        // Casts the kind to an int index into spinePlane.
        tempWingman = spinePlane[(int)myWingman];
        tempWingman.gameObject.SetActive(true);
    }
}
