/*
 * Drives one item of the aircraft selection carousel. The item whose anchored x equals posXMiddle
 * counts as centered, and it fills the shared panel on uiSelectAircraftManager (stats, skill
 * icons, buy, craft, use and upgrade buttons) for the aircraft at tempIndexAircraft. Off-center
 * items only swap the model they show, through ForceChangeUI and SetupUISelf. Each item subscribes
 * to AircraftHandler.OnUpgradedSuccess, but only the centered one reacts: it refreshes the stats
 * and the upgrade label and shakes the panel. SetupUIGlobal and OnUpgradedSuccess share the
 * upgradeByMoney flag, which decides what the upgrade button does at click time.
 */
using System;
using DG.Tweening;
using MoreMountains.Tools;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemAircraftWrap : MonoBehaviour
{
	/// <summary>
	/// Caches the RectTransform read by every centering check and starts with index -1 until an
	/// index is assigned. It also subscribes to the static upgrade event, which OnDestroy must
	/// undo.
	/// </summary>
	private void Awake()
	{
		this.itemRect = base.GetComponent<RectTransform>();
		this.tempIndexAircraft = -1;
		AircraftHandler.OnUpgradedSuccess += this.OnUpgradedSuccess;
	}

	private void OnDestroy()
	{
		// The static event keeps a reference to this component, so without this removal it would
		// keep invoking a destroyed item.
		AircraftHandler.OnUpgradedSuccess -= this.OnUpgradedSuccess;
	}

	/// <summary>
	/// Called when the carousel settles. A centered item whose index differs from the manager's
	/// pushes its index to the manager, rebuilds the shared panel and stores itself at slot 2 of
	/// itemCraftWrap. A centered item that already matches does nothing, and an off-center item
	/// schedules the delayed variant.
	/// </summary>
	public void ResetIndexWrap()
	{
		if (this.itemRect.anchoredPosition3D.x == this.posXMiddle)
		{
			if (this.uiSelectAircraftManager.indexSelectAircraft != this.tempIndexAircraft)
			{
				this.uiSelectAircraftManager.indexSelectAircraft = this.tempIndexAircraft;
				this.SetupUIGlobal();
				this.uiSelectAircraftManager.itemCraftWrap[2] = this;
				return;
			}
		}
		else
		{
			this.ActiveDelayResetIndexWrap();
		}
	}

	/// <summary>
	/// The trailing true makes DOTween ignore Unity's time scale, so the 0.03 s delay runs even
	/// while time is scaled down or paused.
	/// </summary>
	public void ActiveDelayResetIndexWrap()
	{
		DOVirtual.DelayedCall(0.03f, delegate()
		{
			this.DelayResetIndexWrap();
		}, true);
	}

	private void DelayResetIndexWrap()
	{
	}

	/// <summary>
	/// Rebuilds the whole shared panel for the aircraft at tempIndexAircraft. Every call starts
	/// from buttons with no listeners and then adds only the handlers that fit the aircraft's
	/// state. A button no branch touches ends up with no action until the next call.
	/// </summary>
	public void SetupUIGlobal()
	{
		// Clearing first keeps repeated calls, such as after a purchase, from stacking duplicate
		// handlers on the same button.
		this.uiSelectAircraftManager.btnPreviewAttack.onClick.RemoveAllListeners();
		this.uiSelectAircraftManager.btnTryItNow.onClick.RemoveAllListeners();
		this.uiSelectAircraftManager.btnUpgrade.onClick.RemoveAllListeners();
		this.uiSelectAircraftManager.btnUseAircraft.onClick.RemoveAllListeners();
		this.uiSelectAircraftManager.btnBuyPlaneByGem.onClick.RemoveAllListeners();
		this.uiSelectAircraftManager.btnBuyPlaneByGold.onClick.RemoveAllListeners();
		this.uiSelectAircraftManager.btnCraftPlane.onClick.RemoveAllListeners();
		// tempIndexAircraft must be a valid index into listAircraftInfoCache here, or the lookup
		// throws.
		AircraftInfo aircraftInfo = this.uiSelectAircraftManager.listAircraftInfoCache[this.tempIndexAircraft];
		AircraftKind id = aircraftInfo.id;
		int level = aircraftInfo.GetLevel();
		// Current and next level stats are both fetched so that each stat can show its gain. The
		// cost tuple for level+1 holds the paying unit in Item1 and the amount in Item2.
		AircraftUpgradeInfoFake aircraftInfoFake = AircraftUpgradeInfoWrapper.GetAircraftInfoFake(id, level);
		AircraftUpgradeInfoFake nextAircraftInfoFake = AircraftUpgradeInfoWrapper.GetAircraftInfoFake(id, level + 1);
		Tuple<GameUnit, int> gameUnitToUpgrade = AircraftUpgradeInfoWrapper.GetGameUnitToUpgrade(level + 1);
		int rank = aircraftInfo.GetRank();
		// Rank unlocks extra skill icons in steps. 7 and above unlocks all three, 5 to 6 unlocks
		// two, 3 to 4 unlocks one, and below 3 unlocks none. iconLockSkills[k] pairs with
		// imgNewUpgradeSkills[k+1]; for example, rank 5 shows lock sprite and lock icon only on
		// image 3 / icon 2.
		if (rank >= 7)
		{
			this.uiSelectAircraftManager.imgNewUpgradeSkills[1].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[1];
			this.uiSelectAircraftManager.imgNewUpgradeSkills[2].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[2];
			this.uiSelectAircraftManager.imgNewUpgradeSkills[3].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[3];
			this.uiSelectAircraftManager.iconLockSkills[0].gameObject.SetActive(false);
			this.uiSelectAircraftManager.iconLockSkills[1].gameObject.SetActive(false);
			this.uiSelectAircraftManager.iconLockSkills[2].gameObject.SetActive(false);
		}
		else if (rank >= 5)
		{
			this.uiSelectAircraftManager.imgNewUpgradeSkills[1].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[1];
			this.uiSelectAircraftManager.imgNewUpgradeSkills[2].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[2];
			this.uiSelectAircraftManager.imgNewUpgradeSkills[3].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkillLocks[3];
			this.uiSelectAircraftManager.iconLockSkills[0].gameObject.SetActive(false);
			this.uiSelectAircraftManager.iconLockSkills[1].gameObject.SetActive(false);
			this.uiSelectAircraftManager.iconLockSkills[2].gameObject.SetActive(true);
		}
		else if (rank >= 3)
		{
			this.uiSelectAircraftManager.imgNewUpgradeSkills[1].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[1];
			this.uiSelectAircraftManager.imgNewUpgradeSkills[2].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkillLocks[2];
			this.uiSelectAircraftManager.imgNewUpgradeSkills[3].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkillLocks[3];
			this.uiSelectAircraftManager.iconLockSkills[0].gameObject.SetActive(false);
			this.uiSelectAircraftManager.iconLockSkills[1].gameObject.SetActive(true);
			this.uiSelectAircraftManager.iconLockSkills[2].gameObject.SetActive(true);
		}
		else
		{
			this.uiSelectAircraftManager.imgNewUpgradeSkills[1].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkillLocks[1];
			this.uiSelectAircraftManager.imgNewUpgradeSkills[2].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkillLocks[2];
			this.uiSelectAircraftManager.imgNewUpgradeSkills[3].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkillLocks[3];
			this.uiSelectAircraftManager.iconLockSkills[0].gameObject.SetActive(true);
			this.uiSelectAircraftManager.iconLockSkills[1].gameObject.SetActive(true);
			this.uiSelectAircraftManager.iconLockSkills[2].gameObject.SetActive(true);
		}
		// Skill image 0 always gets its unlocked sprite, whatever the rank. SetNativeSize runs
		// after all sprite swaps so each image takes the size of the sprite it now shows.
		this.uiSelectAircraftManager.imgNewUpgradeSkills[0].image.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[0];
		this.uiSelectAircraftManager.imgNewUpgradeSkills[0].image.SetNativeSize();
		this.uiSelectAircraftManager.imgNewUpgradeSkills[1].image.SetNativeSize();
		this.uiSelectAircraftManager.imgNewUpgradeSkills[2].image.SetNativeSize();
		this.uiSelectAircraftManager.imgNewUpgradeSkills[3].image.SetNativeSize();
		string kindSkill = "Aircraft";
		// Builds one callback per skill image, each bound to its index and its current world
		// position, and hands the whole set to the mini popup.
		Action funcOpenNewSkillToPopupMini = delegate()
		{
			Action[] actionList = new Action[this.uiSelectAircraftManager.imgNewUpgradeSkills.Length];
			Vector3[] pos = new Vector3[actionList.Length];
			for (int i = 0; i < actionList.Length; i++)
			{
				// Copies the loop variable so each closure captures its own index; capturing i
				// directly would leave every callback seeing the final loop value.
				int index = i;
				pos[index] = this.uiSelectAircraftManager.imgNewUpgradeSkills[index].transform.position;
				actionList[index] = delegate()
				{
					Singleton<UIPopupInfoMini>.Instance.ShowInfoSkill(kindSkill, index, pos[index], true);
				};
			}
			Singleton<UIPopupInfoMini>.Instance.OnClickBtnOpenNewSkill(actionList, pos);
		};
		for (int j = 0; j < this.uiSelectAircraftManager.imgNewUpgradeSkills.Length; j++)
		{
			int index = j;
			this.uiSelectAircraftManager.imgNewUpgradeSkills[index].onClick.RemoveAllListeners();
			// A click force-opens the popup, shows the tapped skill at that image's position, then
			// registers the callbacks for all skills.
			this.uiSelectAircraftManager.imgNewUpgradeSkills[index].onClick.AddListener(delegate()
			{
				UIPopupInfoMini.ForceOpen();
				Singleton<UIPopupInfoMini>.Instance.ShowInfoSkill(kindSkill, index, this.uiSelectAircraftManager.imgNewUpgradeSkills[index].transform.position, true);
				funcOpenNewSkillToPopupMini();
			});
		}
		// Sets the button label at setup; the click handler below checks the attack kind again at
		// click time to choose the preview title and text.
		if (this.uiSelectAircraftManager.CheckPreviewAttackKind(id) == PreivewSpreadAttack.PreviewAttackKind.Focus)
		{
			this.uiSelectAircraftManager.txtPreviewAttack.SetText("Focus Attack");
		}
		else
		{
			this.uiSelectAircraftManager.txtPreviewAttack.SetText("Spread Attack");
		}
		this.uiSelectAircraftManager.btnPreviewAttack.onClick.AddListener(delegate()
		{
			if (this.uiSelectAircraftManager.CheckPreviewAttackKind(id) == PreivewSpreadAttack.PreviewAttackKind.Focus)
			{
				this.uiSelectAircraftManager.uiSlotUpgrade.txtTitlePreview.SetText("Focus Attack");
				this.uiSelectAircraftManager.uiSlotUpgrade.txtDescriptionPreview.SetText("Focus Attack type attacks slow but deal high damage per shot and suitable for taking down high HP enemies");
			}
			else
			{
				this.uiSelectAircraftManager.uiSlotUpgrade.txtTitlePreview.SetText("Spread Attack");
				this.uiSelectAircraftManager.uiSlotUpgrade.txtDescriptionPreview.SetText("Spread Attack type attacks in wide radius and suitable for taking down group of small enemies");
			}
			// The static preview fields are assigned before the preview is loaded.
			PreivewSpreadAttack.aircraftKind = id;
			PreivewSpreadAttack.typePreview = PreivewSpreadAttack.TypePreview.Aircraft;
			this.uiSelectAircraftManager.uiSlotUpgrade.LoadingPreviewSpreadAttack();
		});
		this.uiSelectAircraftManager.txtNameAircraft.SetText(aircraftInfo.name);
		// At max level the stats show bare values and the label reads "Max Upgrade". Otherwise
		// each stat shows value plus gain in green; for example, power 120 now and 150 next gives
		// "120+30".
		if (aircraftInfo.isMaxLevel())
		{
			this.uiSelectAircraftManager.txtValueInfo1.SetText("{0}", aircraftInfoFake.power);
			this.uiSelectAircraftManager.txtValueInfo2.SetText("{0}", aircraftInfoFake.dmg);
			this.uiSelectAircraftManager.txtValueInfo3.SetText("{0}", aircraftInfoFake.dps);
			this.uiSelectAircraftManager.txtValueInfo4.SetText("{0}", aircraftInfoFake.hp);
			this.uiSelectAircraftManager.sliderBarStar.value = aircraftInfo.GetRank();
			this.uiSelectAircraftManager.sliderBarLevel.value = aircraftInfo.GetSubrank();
			this.uiSelectAircraftManager.txtValueUpgrade.SetText("Max Upgrade");
		}
		else
		{
			this.uiSelectAircraftManager.txtValueInfo1.SetText("{0}<color=#C9F47C>+{1}</color>", aircraftInfoFake.power, nextAircraftInfoFake.power - aircraftInfoFake.power);
			this.uiSelectAircraftManager.txtValueInfo2.SetText("{0}<color=#C9F47C>+{1}</color>", aircraftInfoFake.dmg, nextAircraftInfoFake.dmg - aircraftInfoFake.dmg);
			this.uiSelectAircraftManager.txtValueInfo3.SetText("{0}<color=#C9F47C>+{1}</color>", aircraftInfoFake.dps, nextAircraftInfoFake.dps - aircraftInfoFake.dps);
			this.uiSelectAircraftManager.txtValueInfo4.SetText("{0}<color=#C9F47C>+{1}</color>", aircraftInfoFake.hp, nextAircraftInfoFake.hp - aircraftInfoFake.hp);
			this.uiSelectAircraftManager.sliderBarStar.value = aircraftInfo.GetRank();
			this.uiSelectAircraftManager.sliderBarLevel.value = aircraftInfo.GetSubrank();
			// Upgrade and try-it-now visibility is only set here, for a non-max aircraft in an
			// unlocked slot. In the other cases both keep their previous active state.
			if (this.uiSelectAircraftManager.slotInfo.isUnlocked)
			{
				if (aircraftInfo.state == EquipmentState.Bought)
				{
					this.uiSelectAircraftManager.btnUpgrade.onClick.AddListener(delegate()
					{
						// Reads upgradeByMoney at click time, so the value set just below, or
						// later by OnUpgradedSuccess, decides between a direct upgrade and the
						// promote popup.
						if (this.upgradeByMoney)
						{
							// Upgrade reports success as a bool; only on success is the slot
							// notified. A failed upgrade does nothing more.
							if (Singleton<AircraftHandler>.Instance.Upgrade(id))
							{
								this.uiSelectAircraftManager.uiSlotUpgrade.SlotNotify(null);
							}
						}
						else
						{
							// The promote path opens the popup for this aircraft, gives it the
							// panel's GameObject, then hides the panel.
							ZUIManager.Instance.OpenPopup("UI-Promote");
							UIPromote uiPromote = ZUIManager.Instance.CurActivePopup.GetComponent<UIPromote>();
							uiPromote.SetupUIPromoteByAircraft(aircraftInfo);
							uiPromote.cacheObjectTabUpgrade = this.uiSelectAircraftManager.gameObject;
							this.uiSelectAircraftManager.gameObject.SetActive(false);
						}
					});
					// Money costs label the button "upgrade" with sprite 2; any other unit labels
					// it "promote" with sprite 8.
					if (gameUnitToUpgrade.Item1 == GameUnit.Money)
					{
						this.upgradeByMoney = true;
						this.uiSelectAircraftManager.txtValueUpgrade.SetText("upgrade <sprite=2> {0}", gameUnitToUpgrade.Item2);
					}
					else
					{
						this.upgradeByMoney = false;
						this.uiSelectAircraftManager.txtValueUpgrade.SetText("promote <sprite=8> {0}", gameUnitToUpgrade.Item2);
					}
					this.uiSelectAircraftManager.btnUpgrade.gameObject.SetActive(true);
					this.uiSelectAircraftManager.btnTryItNow.gameObject.SetActive(false);
				}
				else
				{
					// An aircraft not yet bought gets try-it-now instead of upgrade. It loads the
					// scene that TryEquipment returns for this aircraft's id as an int.
					this.uiSelectAircraftManager.btnUpgrade.gameObject.SetActive(false);
					this.uiSelectAircraftManager.btnTryItNow.gameObject.SetActive(true);
					this.uiSelectAircraftManager.btnTryItNow.onClick.AddListener(delegate()
					{
						Singleton<LoadingManager>.Instance.LoadingSceneWithAnimation(PersistentSingleton<GameStatistic>.Instance.TryEquipment(TryEquipment.TryAircraft, (int)id));
					});
				}
			}
		}
		// Module counts are written for every state, including max level and locked slots.
		this.uiSelectAircraftManager.txtCountModule.SetText("{0}", aircraftInfo.moduleNumber);
		this.uiSelectAircraftManager.txtCountGoldenModule.SetText("{0}", Singleton<GameUnitWrapper>.Instance.ModuleGoldenAircraft);
		// The purchase state section runs only when the slot is unlocked. Each case picks the
		// panel mode through CheckStatePlane and wires that mode's button.
		if (this.uiSelectAircraftManager.slotInfo.isUnlocked)
		{
			switch (aircraftInfo.state)
			{
			case EquipmentState.Locking:
			{
				this.uiSelectAircraftManager.CheckStatePlane(StatePlaneUpgrade.Lock);
				// GetUserRankToUnlock must be a valid index into sprIconRankUnlockAircraft.
				this.uiSelectAircraftManager.imgRankUnlockAircaft.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconRankUnlockAircraft[aircraftInfo.GetUserRankToUnlock()];
				this.uiSelectAircraftManager.imgRankUnlockAircaft.SetNativeSize();
				break;
			}
			case EquipmentState.Unlocked:
				// The build state picks the way to obtain the aircraft: Build sells it for gems or
				// gold, Craft combines collected parts, and any other state shows the event mode.
				if (aircraftInfo.GetBuildState() == EquipmentBuildState.Build)
				{
					this.uiSelectAircraftManager.CheckStatePlane(StatePlaneUpgrade.Sell);
					// Prices are captured when the panel is built, so the buy buttons charge these
					// amounts until SetupUIGlobal runs again.
					int priceGem = aircraftInfo.GetGemToBuy();
					int priceGold = aircraftInfo.GetMoneyToBuy();
					this.uiSelectAircraftManager.txtValueBuyGem.SetText("{0} <sprite=3>", priceGem);
					this.uiSelectAircraftManager.txtValueBuyGold.SetText("{0} <sprite=2>", priceGold);
					this.uiSelectAircraftManager.btnBuyPlaneByGem.onClick.AddListener(delegate()
					{
						// MinusGem and MinusMoney return false when the balance is short, which
						// opens the matching not-enough popup. On success the aircraft is bought,
						// the panel is rebuilt into its bought state, and the slot list is
						// refreshed.
						if (Singleton<GameUnitWrapper>.Instance.MinusGem(priceGem))
						{
							Debug.Log("Buy Aircraft By Gem " + priceGem);
							aircraftInfo.Buy();
							this.BuySuccessAircraft();
							this.SelectedAircraft(id);
						}
						else
						{
							this.uiSelectAircraftManager.uiSlotUpgrade.AutoOpenPopupNotEnough(GameUnit.Gem);
						}
					});
					this.uiSelectAircraftManager.btnBuyPlaneByGold.onClick.AddListener(delegate()
					{
						if (Singleton<GameUnitWrapper>.Instance.MinusMoney(priceGold))
						{
							Debug.Log("Buy Aircraft By Gold " + priceGold);
							aircraftInfo.Buy();
							this.BuySuccessAircraft();
							this.SelectedAircraft(id);
						}
						else
						{
							this.uiSelectAircraftManager.uiSlotUpgrade.AutoOpenPopupNotEnough(GameUnit.Money);
						}
					});
				}
				else if (aircraftInfo.GetBuildState() == EquipmentBuildState.Craft)
				{
					this.uiSelectAircraftManager.CheckStatePlane(StatePlaneUpgrade.Craft);
					this.uiSelectAircraftManager.txtValueModuleCraft.SetText("{0}/{1} <sprite=5>", aircraftInfo.craftNumber, aircraftInfo.GetCraftToCombine());
					this.uiSelectAircraftManager.btnCraftPlane.onClick.AddListener(delegate()
					{
						// Crafting is checked at click time against the required count; for
						// example, 8 of 10 parts opens the not-enough popup for craft parts.
						if (aircraftInfo.craftNumber >= aircraftInfo.GetCraftToCombine())
						{
							Debug.Log("Buy Aircraft By Craft " + aircraftInfo.craftNumber);
							aircraftInfo.Buy();
							this.BuySuccessAircraft();
							this.SelectedAircraft(id);
						}
						else
						{
							this.uiSelectAircraftManager.uiSlotUpgrade.AutoOpenPopupNotEnough(GameUnit.CraftAircraft);
						}
					});
				}
				else
				{
					// Only this one kind gets its event text set here; other event aircraft keep
					// whatever text the label already holds.
					if (aircraftInfo.id == AircraftKind.BeechcraftModel17Staggerwing)
					{
						this.uiSelectAircraftManager.txtDescriptionLockEvent.SetText("Unlock at event");
					}
					this.uiSelectAircraftManager.CheckStatePlane(StatePlaneUpgrade.Event);
				}
				break;
			case EquipmentState.Bought:
				// The aircraft equipped in the current slot shows as Selected with no USE handler.
				// Any other bought aircraft gets a USE button that equips it into this slot.
				if (this.uiSelectAircraftManager.slotInfo.CheckUsingAircraftKind(id))
				{
					this.uiSelectAircraftManager.CheckStatePlane(StatePlaneUpgrade.Selected);
				}
				else
				{
					this.uiSelectAircraftManager.CheckStatePlane(StatePlaneUpgrade.Bought);
					this.uiSelectAircraftManager.txtUseAircaft.SetText("USE");
					this.uiSelectAircraftManager.btnUseAircraft.onClick.AddListener(delegate()
					{
						Debug.Log("Used Aircraft : " + aircraftInfo.id);
						this.uiSelectAircraftManager.uiSlotUpgrade.PoolEffectUsePlane();
						Singleton<PopupBounce>.Instance.SetContentPopupBounce("Aircraft Selected");
						// The panel switches to Selected before the equip call and the slot list
						// refresh.
						this.uiSelectAircraftManager.CheckStatePlane(StatePlaneUpgrade.Selected);
						Singleton<SlotHandler>.Instance.EquipAircraft(this.uiSelectAircraftManager.slotInfo.id, id);
						this.SelectedAircraft(id);
					});
				}
				break;
			}
		}
	}

	/// <summary>
	/// Every carousel item receives this event, so the position check limits the refresh to the
	/// centered item. Stats come from the event's aircraftKind rather than from tempIndexAircraft.
	/// </summary>
	private void OnUpgradedSuccess(AircraftKind aircraftKind)
	{
		if (this.itemRect.anchoredPosition3D.x != this.posXMiddle)
		{
			return;
		}
		AircraftInfo aircraftInfo = Singleton<AircraftHandler>.Instance.GetAircraftInfo(aircraftKind);
		int level = aircraftInfo.GetLevel();
		AircraftUpgradeInfoFake aircraftInfoFake = AircraftUpgradeInfoWrapper.GetAircraftInfoFake(aircraftKind, level);
		AircraftUpgradeInfoFake nextAircraftInfoFake = AircraftUpgradeInfoWrapper.GetAircraftInfoFake(aircraftKind, level + 1);
		Tuple<GameUnit, int> gameUnitToUpgrade = AircraftUpgradeInfoWrapper.GetGameUnitToUpgrade(level + 1);
		if (aircraftInfo.isMaxLevel())
		{
			// At max level the upgrade listeners are removed, so the button stops upgrading, and
			// the upgrade effect plays once.
			this.uiSelectAircraftManager.btnUpgrade.onClick.RemoveAllListeners();
			this.uiSelectAircraftManager.txtValueInfo1.SetText("{0}", aircraftInfoFake.power);
			this.uiSelectAircraftManager.txtValueInfo2.SetText("{0}", aircraftInfoFake.dmg);
			this.uiSelectAircraftManager.txtValueInfo3.SetText("{0}", aircraftInfoFake.dps);
			this.uiSelectAircraftManager.txtValueInfo4.SetText("{0}", aircraftInfoFake.hp);
			this.uiSelectAircraftManager.sliderBarStar.value = aircraftInfo.GetRank();
			this.uiSelectAircraftManager.sliderBarLevel.value = aircraftInfo.GetSubrank();
			this.uiSelectAircraftManager.txtValueUpgrade.SetText("Max Upgrade");
			this.uiSelectAircraftManager.uiSlotUpgrade.PoolEffectUpgrade(UpgradeKind.Upgrade);
		}
		else
		{
			this.uiSelectAircraftManager.txtValueInfo1.SetText("{0}<color=#C9F47C>+{1}</color>", aircraftInfoFake.power, nextAircraftInfoFake.power - aircraftInfoFake.power);
			this.uiSelectAircraftManager.txtValueInfo2.SetText("{0}<color=#C9F47C>+{1}</color>", aircraftInfoFake.dmg, nextAircraftInfoFake.dmg - aircraftInfoFake.dmg);
			this.uiSelectAircraftManager.txtValueInfo3.SetText("{0}<color=#C9F47C>+{1}</color>", aircraftInfoFake.dps, nextAircraftInfoFake.dps - aircraftInfoFake.dps);
			this.uiSelectAircraftManager.txtValueInfo4.SetText("{0}<color=#C9F47C>+{1}</color>", aircraftInfoFake.hp, nextAircraftInfoFake.hp - aircraftInfoFake.hp);
			this.uiSelectAircraftManager.sliderBarStar.value = aircraftInfo.GetRank();
			this.uiSelectAircraftManager.sliderBarLevel.value = aircraftInfo.GetSubrank();
			// The flag still holds the unit of the upgrade just done, so the effect plays only
			// after a money upgrade. The flag is then updated for the next level's cost.
			if (this.upgradeByMoney)
			{
				this.uiSelectAircraftManager.uiSlotUpgrade.PoolEffectUpgrade(UpgradeKind.Upgrade);
			}
			if (gameUnitToUpgrade.Item1 == GameUnit.Money)
			{
				this.upgradeByMoney = true;
				this.uiSelectAircraftManager.txtValueUpgrade.SetText("upgrade <sprite=2> {0}", gameUnitToUpgrade.Item2);
			}
			else
			{
				this.upgradeByMoney = false;
				this.uiSelectAircraftManager.txtValueUpgrade.SetText("promote <sprite=8> {0}", gameUnitToUpgrade.Item2);
			}
		}
		// A new shake starts only while none is running; OnComplete clears the field so a later
		// upgrade can shake again. The shake lasts 0.3 s at up to 15 units on x and y, with 40
		// vibrato and zero randomness.
		if (this.tweenShakeTab == null)
		{
			this.tweenShakeTab.ForceInit();
			this.tweenShakeTab = this.uiSelectAircraftManager.transform.DOShakePosition(0.3f, new Vector3(15f, 15f, 0f), 40, 0f, false, true).OnComplete(delegate()
			{
				this.tweenShakeTab = null;
			});
		}
	}

	/// <summary>
	/// Rebuilding the panel after a purchase replaces the buy handlers with those of the bought
	/// state.
	/// </summary>
	private void BuySuccessAircraft()
	{
		Debug.Log("Buy Aircraft Successfully");
		this.SetupUIGlobal();
	}

	/// <summary>
	/// Each slot item recomputes its own state and then its selected highlight for the given
	/// aircraft; an empty list is left alone.
	/// </summary>
	private void SelectedAircraft(AircraftKind aircraftKind)
	{
		int count = this.uiSelectAircraftManager.lstItemSlotAircraft.Count;
		if (count > 0)
		{
			for (int i = 0; i < count; i++)
			{
				this.uiSelectAircraftManager.lstItemSlotAircraft[i].SetupStateAircraft();
				this.uiSelectAircraftManager.lstItemSlotAircraft[i].SetupSlotSelected(aircraftKind);
			}
		}
	}

	/// <summary>
	/// Only off-center items take a new index here. The centered item ignores the call, so its
	/// index and the panel stay as they are.
	/// </summary>
	public void ForceChangeUI(int index)
	{
		if (this.itemRect.anchoredPosition3D.x != this.posXMiddle)
		{
			this.tempIndexAircraft = index;
			this.SetupUISelf();
		}
	}

	/// <summary>
	/// Hides the model shown before, then shows the one for the aircraft at tempIndexAircraft.
	/// </summary>
	public void SetupUISelf()
	{
		if (this.tempAircraft != null)
		{
			this.tempAircraft.gameObject.SetActive(false);
		}
		this.tempAircraft = this.spinePlane[(int)this.uiSelectAircraftManager.listAircraftInfoCache[this.tempIndexAircraft].id];
		this.tempAircraft.gameObject.SetActive(true);
	}

	public UISelectAircraftManager uiSelectAircraftManager;

	/// <summary>
	/// Read-only in the Odin inspector. -1 until an index is assigned.
	/// </summary>
	[DisplayAsString]
	[LabelText("Index Aircraft")]
	public int tempIndexAircraft;

	private RectTransform itemRect;

	private Tweener tweenShakeTab;

	[Header("Slot Resourse Aircraft Spine")]
	public RectTransform rootStorePlane;

	/// <summary>
	/// Indexed by the AircraftKind value cast to int, so it needs one entry per kind in enum order.
	/// </summary>
	public RectTransform[] spinePlane;

	/// <summary>
	/// The model currently shown, kept so the next swap can hide it.
	/// </summary>
	private RectTransform tempAircraft;

	/// <summary>
	/// Centering is an exact float comparison with this anchored x; an item at 749.9 counts as
	/// off-center.
	/// </summary>
	private float posXMiddle = 750f;

	/// <summary>
	/// true when the next upgrade is paid in money; false sends the upgrade button to the promote
	/// popup.
	/// </summary>
	private bool upgradeByMoney = true;
}
