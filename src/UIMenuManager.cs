/*
 * Builds the main menu scene in stages inside one coroutine. It shows a cover object, sets DOTween
 * capacity once per process and spawns the menu audio objects. It then instantiates each panel
 * prefab under its parent through RestoreUI, links tutorial steps to the cloned buttons, and uses
 * the number of unlocked chapter-0 levels to pick a tutorial or a news flag before starting the
 * playlist and hiding the cover. Update handles Escape and drives the scroll snap every frame, and
 * a subscription on the snap index switches the border-light animations. Static fields here and in
 * AutoNextMenu survive scene reloads, so later loads of the menu take different branches than the
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using MoreMountains.Tools;
using UnityEngine.UI;
using System;
using TMPro;
using UniRx;
using UnityEngine.Events;
using ScrollSnapExtension;
using DarkTonic.MasterAudio;
using SkyGameKit;

/// <summary>
/// Several prefab fields (uiShop, uiAircraftField, uiUpgrade, uiChapterManager, uiNotifyNews) are
/// overwritten with their clones during setup, so after setup they refer to scene objects rather
/// than prefabs.
/// </summary>
public class UIMenuManager : Singleton<UIMenuManager>
{

	[Header("Scroll Snap Menu")]
	public ScrollRect scrollRectMenu;
	public ScrollSnapMenu scrollSnap;

	[Header("UI Upgrade")]
	public RectTransform rootParentUIUpgrade;
	public RectTransform uiUpgrade;

	[Header("UI Select Chapter")]
	public RectTransform rootParentUISelectChapter;
	public RectTransform uiChapterManager;

	[Header("UI Notify News")]
	public RectTransform rootParentUINotifyNews;
	public RectTransform uiNotifyNews;

	[Header("UI Shop")]
	public RectTransform rootParentUIShop;
	public RectTransform uiShop;

	[Header("UI Quest")]
	public RectTransform rootParentUIQuest;
	public RectTransform uiQuestManager;

	[Header("UI Aircraft Field")]
	public RectTransform rootParentUIAircraftField;
	public RectTransform uiProfiler;
	public RectTransform uiAircraftField;

	[Header("UI Event")]
	public RectTransform rootParentUIEvent;
	public RectTransform uiEventManager;

	[Header("Instance UI Idle Preload")]
	public RectTransform rootParentHUD;
	public RectTransform uiTutorialSystemObject;
	public RectTransform UIOfferManagerObject;
	public RectTransform UIAnimationSpawnItemUIObject;
	public RectTransform UINotificationManagerObject;

	[Header("Quit Game Popup")]
	public Popup popupQuitGame;

	/// <summary>
	/// Setup shows one of these two objects as a cover, chosen by switchHideObject, and hides both
	/// once setup ends.
	/// </summary>
	public GameObject hideObject1;
	public GameObject hideObject2;

	[Header("Animation Border Light Aircraft Field")]
	public Animator borderLightAircraftFieldLeft;
	public Animator borderLightAircraftFieldRight;

	[Header("Master Audio AAA Objects")]
	public GameObject masterAudioMenu;
	public GameObject playlistMenu;

	/// <summary>
	/// These state names are passed to Animator.Play on both border-light animators, so both
	/// controllers need states with these exact names.
	/// </summary>
	const string stateAnimLightOpen = "Open";
	const string stateAnimLightClose = "Close";

	/// <summary>
	/// Static, so DOTween is initialised only once per session even when the menu scene is loaded
	/// again.
	/// </summary>
	static bool initDotweenCapacity = false;

	/// <summary>
	/// Stays true only until the first setup finishes: the first load shows hideObject1 and every
	/// later load shows hideObject2.
	/// </summary>
	static bool switchHideObject = true;

	/// <summary>
	/// Last snap index the light animation reacted to. Starting at Home means the snap's initial
	/// Home index triggers no animation call.
	/// </summary>
	int tempIndexAnim = (int)TypeContentUIMenu.Home;

	void Start() {
		// timeScale is global and survives scene loads, so it is reset here so the menu runs at
		// normal speed.
		Time.timeScale = 1;
		StartCoroutine(IESetupUIMenuManager());
	}

	IEnumerator IESetupUIMenuManager() {
		// Escape stays disabled during setup. It is re-enabled at the end only when no tutorial
		// was started.
		ZUIManager.Instance.EscIsBack = false;
		if(switchHideObject) {
			hideObject1.SetActive(true);
		} else {
			hideObject2.SetActive(true);
		}
		// Yielding lets the cover object be drawn before the heavy instantiation below.
		yield return new WaitForSeconds(0.1f);
		//------------------------------------------------- Init DOTWeen Capacity
		if(!initDotweenCapacity) {
			// Recycling and safe mode are on, with room for 200 tweeners and 50 sequences.
			DOTween.Init(true, true).SetCapacity(200, 50);
			initDotweenCapacity = true;
		}
		yield return null;
		//----------------------------------------------------- Instance Audio AAA
		Instantiate(masterAudioMenu);
		Instantiate(playlistMenu);
		yield return new WaitForEndOfFrame();
		//------------------------------------------ Instance Controller UI Popup
		//Instance UI Tutorial System
		var cloneTutorialSystem = Instantiate(uiTutorialSystemObject);
		// The clone's own position, size and scale are read as arguments before SetParent runs,
		// then reapplied after reparenting, so the layout authored in the prefab is kept. Renaming
		// to the prefab name drops Unity's "(Clone)" suffix.
		RestoreUI(cloneTutorialSystem, rootParentHUD, uiTutorialSystemObject.name, cloneTutorialSystem.anchoredPosition, cloneTutorialSystem.sizeDelta, cloneTutorialSystem.localScale);
		//Instance UI Offer Default
		var cloneUIOffer = Instantiate(UIOfferManagerObject);
		RestoreUI(cloneUIOffer, rootParentHUD, UIOfferManagerObject.name, cloneUIOffer.anchoredPosition, cloneUIOffer.sizeDelta, cloneUIOffer.localScale);
		yield return null;
		//Instance UI Noti
		var cloneUINotifyManager = Instantiate(UINotificationManagerObject);
		RestoreUI(cloneUINotifyManager, rootParentHUD, UINotificationManagerObject.name, cloneUINotifyManager.anchoredPosition, cloneUINotifyManager.sizeDelta, cloneUINotifyManager.localScale);
		//Instance UI Animation Spawn
		var cloneUIAnimationSpawn = Instantiate(UIAnimationSpawnItemUIObject);
		RestoreUI(cloneUIAnimationSpawn, rootParentHUD, UIAnimationSpawnItemUIObject.name, cloneUIAnimationSpawn.anchoredPosition, cloneUIAnimationSpawn.sizeDelta, cloneUIAnimationSpawn.localScale);
		//Instance UI Controller
		//Instance UI Shop
		yield return new WaitForSeconds(.05f);
		// The short waits between panels spread instantiation over several frames instead of doing
		// it all in one.
		var cloneShop = Instantiate(uiShop);
		RestoreUI(cloneShop, rootParentUIShop, uiShop.name, cloneShop.anchoredPosition, cloneShop.sizeDelta, cloneShop.localScale);
		// From here on, uiShop is the scene instance, which the shop call near the end relies on.
		uiShop = cloneShop;
		//Instance UI Quest
		yield return new WaitForSeconds(.05f);
		var cloneQuest = Instantiate(uiQuestManager);
		RestoreUI(cloneQuest, rootParentUIQuest, uiQuestManager.name, cloneQuest.anchoredPosition, cloneQuest.sizeDelta, cloneQuest.localScale);
		//Instance UI Aircarft Field
		yield return new WaitForSeconds(.05f);
		//Profiler
		var cloneUIProfiler = Instantiate(uiProfiler);
		RestoreUI(cloneUIProfiler, rootParentUIAircraftField, uiProfiler.name, cloneUIProfiler.anchoredPosition, cloneUIProfiler.sizeDelta, cloneUIProfiler.localScale);
		var cloneUIAircraftField = Instantiate(uiAircraftField);
		RestoreUI(cloneUIAircraftField, rootParentUIAircraftField, uiAircraftField.name, cloneUIAircraftField.anchoredPosition, cloneUIAircraftField.sizeDelta, cloneUIAircraftField.localScale);
		uiAircraftField = cloneUIAircraftField;
		//Instance UI Event
		yield return new WaitForSeconds(.05f);
		var cloneUIEventManager = Instantiate(uiEventManager);
		RestoreUI(cloneUIEventManager, rootParentUIEvent, uiEventManager.name, cloneUIEventManager.anchoredPosition, cloneUIEventManager.sizeDelta, cloneUIEventManager.localScale);
		//Instance UI Upgrade
		yield return new WaitForSeconds(.05f);
		var cloneUIUpgrade = Instantiate(uiUpgrade);
		RestoreUI(cloneUIUpgrade, rootParentUIUpgrade, uiUpgrade.name, cloneUIUpgrade.anchoredPosition, cloneUIUpgrade.sizeDelta, cloneUIUpgrade.localScale);
		uiUpgrade = cloneUIUpgrade;
		//Instance UI Select Chapter
		var cloneUISelectChapter = Instantiate(uiChapterManager);
		RestoreUI(cloneUISelectChapter, rootParentUISelectChapter, uiChapterManager.name, cloneUISelectChapter.anchoredPosition, cloneUISelectChapter.sizeDelta, cloneUISelectChapter.localScale);
		uiChapterManager = cloneUISelectChapter;
		//Instance UI Notify News
		var cloneUINotifyNews = Instantiate(uiNotifyNews);
		RestoreUI(cloneUINotifyNews, rootParentUINotifyNews, uiNotifyNews.name, cloneUINotifyNews.anchoredPosition, cloneUINotifyNews.sizeDelta, cloneUINotifyNews.localScale);
		uiNotifyNews = cloneUINotifyNews;
		// Flags are set on this component in the branches below before SetupNotifyNewsToDay reads
		// the state at the end.
		var componentUINotifyNews = uiNotifyNews.GetComponent<UINotifyNews>();
		// Runs only after every panel has been parented under its root.
		scrollSnap.SetupSnap();
		SubcribeEventPlayAnimLightAircraft();
		yield return new WaitForEndOfFrame();

		//--------------------------------------------------- Work With Tutorial
		//Check quit Tutorial
		TutorialSystem.Instance.CheckQuitTutorial();
		var cacheComUIChapterManager = uiChapterManager.GetComponent<UIChapterManager>();
		var cacheComUISlotUpgrade = uiUpgrade.GetComponent<UISlotUpgrade>();
		var cacheComUIAircraftField = uiAircraftField.GetComponent<AircraftField>();
		// The keys read 0 by default, so these blocks run until a key is set. The first argument
		// is the tutorial index, the same one later passed to CheckTutorial. Each call hands a
		// button from the cloned panels to a step, so the indexed slots, tabs, chapters and levels
		// must exist.
		if(PlayerPrefs.GetInt("1945_TUTORIAL_1", 0) == 0) {
			TutorialSystem.Instance.ForceChangeContentTutorial(0, 1, cacheComUIChapterManager.btnCloseSelectChapter);
			TutorialSystem.Instance.ForceChangeContentTutorial(0, 2, cacheComUIAircraftField.slotFields[0].btnSelectSlot);
			TutorialSystem.Instance.ForceChangeContentTutorial(0, 3, cacheComUISlotUpgrade.btnOpenTabUpgrades[1]);
			TutorialSystem.Instance.ForceChangeContentTutorial(0, 4, cacheComUISlotUpgrade.uiSelectWingmanManager.btnUseWingman);
			TutorialSystem.Instance.ForceChangeContentTutorial(0, 5, cacheComUISlotUpgrade.btnCloseUpgrade);
			TutorialSystem.Instance.ForceChangeContentTutorial(0, 6, cacheComUIAircraftField.btnPlayGame);
			TutorialSystem.Instance.ForceChangeContentTutorial(0, 7, cacheComUIChapterManager.itemChapters[0].uiSelectLevels[2].btnSelectLevel);
		}
		if(PlayerPrefs.GetInt("1945_TUTORIAL_2", 0) == 0) {
			TutorialSystem.Instance.ForceChangeContentTutorial(1, 1, cacheComUIChapterManager.btnCloseSelectChapter);
			TutorialSystem.Instance.ForceChangeContentTutorial(1, 2, cacheComUIAircraftField.slotFields[0].btnSelectSlot);
			TutorialSystem.Instance.ForceChangeContentTutorial(1, 3, cacheComUISlotUpgrade.btnOpenTabUpgrades[2]);
			TutorialSystem.Instance.ForceChangeContentTutorial(1, 4, cacheComUISlotUpgrade.uiSelectDeviceManager.btnUseDevice);
			TutorialSystem.Instance.ForceChangeContentTutorial(1, 5, cacheComUISlotUpgrade.btnCloseUpgrade);
			TutorialSystem.Instance.ForceChangeContentTutorial(1, 6, cacheComUIAircraftField.btnPlayGame);
			TutorialSystem.Instance.ForceChangeContentTutorial(1, 7, cacheComUIChapterManager.itemChapters[0].uiSelectLevels[3].btnSelectLevel);
		}
		if(PlayerPrefs.GetInt("1945_TUTORIAL_3", 0) == 0) {
			TutorialSystem.Instance.ForceChangeContentTutorial(2, 0, cacheComUIChapterManager.btnCloseSelectChapter);
			TutorialSystem.Instance.ForceChangeContentTutorial(2, 1, cacheComUIAircraftField.slotFields[1].btnSelectSlot);
			TutorialSystem.Instance.ForceChangeContentTutorial(2, 3, cacheComUISlotUpgrade.uiSelectAircraftManager.btnUseAircraft);
			TutorialSystem.Instance.ForceChangeContentTutorial(2, 4, cacheComUISlotUpgrade.btnCloseUpgrade);
			TutorialSystem.Instance.ForceChangeContentTutorial(2, 6, cacheComUIAircraftField.btnPlayGame);
		}
		if(PlayerPrefs.GetInt("1945_TUTORIAL_4", 0) == 0) {
			TutorialSystem.Instance.ForceChangeContentTutorial(3, 0, cacheComUISlotUpgrade.btnOpenShopMoney);
		}

		// This count of unlocked chapter-0 levels drives all the branching below.
		var countLevelUnlock = CampainLevelManager.Instance.GetCampainChapter(0).NumberOfUnlockedLevel();
		//Select Menu If First Play
		bool isCanTutorial = false;
		// Tutorials are considered only when the tutorial system is on and the player returns to
		// the chapter menu (keyMenu 1).
		if(TutorialSystem.Instance.turnOnTutorial && AutoNextMenu.keyMenu == 1) {
			// Only exact counts branch. For example, 3 leads to tutorial 0, 4 to tutorial 1, 7 to
			// the starter-pack flag, and 8 or more to supply or tutorial 2. A count of 5 or 6 does
			// nothing here.
			if(countLevelUnlock == 3) {
				if(PlayerPrefs.GetInt("1945_TUTORIAL_1", 0) == 0) {
					if(SlotHandler.Instance.GetSlot(0).wingmanHolding != null) {
						// If slot 0 already holds a wingman, the key is set to 2 so this tutorial
						// is skipped. Any nonzero value also skips its setup block on later loads.
						PlayerPrefs.SetInt("1945_TUTORIAL_1", 2);
					} else {
						//Open UI Upgrade
						isCanTutorial = true;
						TutorialSystem.Instance.CheckTutorial(0);
					}
				}
			} else if(countLevelUnlock == 4) {
				if(PlayerPrefs.GetInt("1945_TUTORIAL_2", 0) == 0) {
					if(SlotHandler.Instance.GetSlot(0).deviceHolding != null) {
						PlayerPrefs.SetInt("1945_TUTORIAL_2", 2);
					} else {
						//Open UI Upgrade
						isCanTutorial = true;
						TutorialSystem.Instance.CheckTutorial(1);
					}
				}
			} else if(countLevelUnlock == 7) {
				if(ShopHandler.Instance.GetOfferInfo(OfferKind.StarterPack).state != OfferPackageState.Bought) {
					componentUINotifyNews.isCanShowOfferStarterPack = true;
				}
			} else if(countLevelUnlock > 7) {
				// Tutorial 2 is considered only on loads where the supply notification was not
				// flagged.
				var cacheNextShowSupplyArrived = false;
				if(SupplyAdsController.Instance.IsShowSupplyAds()) {
					componentUINotifyNews.isCanShowSupplyArrived = true;
				} else {
					cacheNextShowSupplyArrived = true;
				}
				if(cacheNextShowSupplyArrived && PlayerPrefs.GetInt("1945_TUTORIAL_3", 0) == 0) {
					// Slot 2 or 3 unlocked marks the tutorial done. Otherwise, an unlocked but
					// empty slot 1 starts the tutorial. A locked slot 1 leaves the key at 0, so
					// the check repeats on later loads.
					if(SlotHandler.Instance.GetSlot(2).isUnlocked || SlotHandler.Instance.GetSlot(3).isUnlocked) {
						PlayerPrefs.SetInt("1945_TUTORIAL_3", 2);
					} else {
						if(SlotHandler.Instance.GetSlot(1).isUnlocked) {
							if(SlotHandler.Instance.GetSlot(1).aircraftHolding != null) {
								PlayerPrefs.SetInt("1945_TUTORIAL_3", 2);
							} else {
								//Open UI Upgrade
								isCanTutorial = true;
								TutorialSystem.Instance.CheckTutorial(2);
							}
						}
					}
				}
			}
		}
		//From Level 4, Can Up Chap and Next Chap
		if(countLevelUnlock < 4) {
			// Below 4 unlocked levels, keyMenu is forced to 1, so AutoNextMenu opens the chapter
			// menu at the end of setup. Without a tutorial, that menu also loses its previous-menu
			// link and nav buttons.
			AutoNextMenu.keyMenu = 1;
			if(!isCanTutorial) {
				ZUIManager.Instance.AllMenus[2].PreviousMenu = null;
				uiChapterManager.GetComponent<UIChapterManager>().groupButtonNavUIChapterManager.gameObject.SetActive(false);
			}
		}
		//-------------------------------------------------- Start Audio Playlist
		MasterAudio.StartPlaylist("PlaylistController_Menu(Clone)", "Menu");
		// The playlist name above includes "(Clone)" because playlistMenu is instantiated without
		// going through RestoreUI, so it keeps Unity's clone name.
		yield return new WaitForSeconds(.5f);
		ZUIManager.Instance.OpenPopup("Popup_UIPanelOpenShopContainer");
		ZUIManager.Instance.ClosePopup("Popup_UIPanelOpenShopContainer");

		// The shop tab and daily news are set up only when no tutorial started. In that case the
		// news flags set above are already in place.
		if(!isCanTutorial) {
			ZUIManager.Instance.EscIsBack = true;
			uiShop.GetComponent<PanelShop>().ForceOpenTabShop(0);
			componentUINotifyNews.SetupNotifyNewsToDay();
		} else {
			ZUIManager.Instance.EscIsBack = false;
		}

		//--------------------------------------- Check Border Light Aircraf Field
		PlayAnimBorderLightAircraf(stateAnimLightClose);

		// From now on, every reload uses hideObject2 as the cover.
		switchHideObject = false;
		hideObject1.SetActive(false);
		hideObject2.SetActive(false);

		yield return new WaitForEndOfFrame();
		// Reads keyMenu, which may have been forced above, and resets it to -1.
		AutoNextMenu.StartAutoNextUIMenu();
		Canvas.ForceUpdateCanvases();
		yield break;
	}

	/// <summary>
	/// Arguments are evaluated before SetParent, so values read from inputRect's own properties
	/// restore its pre-reparent layout.
	/// </summary>
	public static void RestoreUI(RectTransform inputRect, RectTransform rootParent, string nameObject, Vector2 inputAnchorPos, Vector2 inputSizeDelta, Vector3 inputScale) {

		inputRect.transform.SetParent(rootParent);
		inputRect.anchoredPosition = inputAnchorPos;
		inputRect.sizeDelta = inputSizeDelta;
		inputRect.localScale = inputScale;

		inputRect.name = nameObject;
	}

	/// <summary>
	/// On Escape: off Home with no popup in stack 0, it snaps to Home. On Home with the scroll menu
	/// visible, it opens the quit popup if no popup is open and goes back otherwise. When the
	/// scroll menu is hidden, it goes back.
	/// </summary>
	void Update() {
		if(ZUIManager.Instance.EscIsBack && Input.GetKeyUp(KeyCode.Escape)) {
			if(scrollSnap.actualIndex != (int)TypeContentUIMenu.Home && ZUIPopupStack.Instance.mAllStack[0].Count == 0) {
				scrollSnap.SnapToIndex((int)TypeContentUIMenu.Home);
			} else if(scrollRectMenu.gameObject.activeInHierarchy) {
				if(ZUIPopupStack.Instance.mAllStack[0].Count == 0) {
					ZUIManager.Instance.OpenPopup(popupQuitGame);
				} else {
					ZUIManager.Instance.Back();
				}
			} else {
				ZUIManager.Instance.Back();
			}
		}
		// Runs every frame whether or not Escape was pressed.
		scrollSnap.UpdateLerp();
	}

	public void PlayAnimBorderLightAircraf(string nameState) {
		borderLightAircraftFieldLeft.Play(nameState);
		borderLightAircraftFieldRight.Play(nameState);
	}

	/// <summary>
	/// ObserveEveryValueChanged polls actualIndex each frame, and AddTo ties the subscription's
	/// lifetime to this component.
	/// </summary>
	void SubcribeEventPlayAnimLightAircraft() {
		scrollSnap.ObserveEveryValueChanged(x => x.actualIndex)
			.Subscribe(a => {
				if(tempIndexAnim != a) {
					tempIndexAnim = a;
					if(Fu.TH(a, 0, 1, 4)) {
						PlayAnimBorderLightAircraf(stateAnimLightOpen);
					} else {
						PlayAnimBorderLightAircraf(stateAnimLightClose);
					}
				}
			}).AddTo(this);
	}

	/// <summary>
	/// Disabling both the ScrollRect and the snap stops dragging and snapping together. Passing
	/// true restores both.
	/// </summary>
	public void BlockScrollMenu(bool active) {
		scrollRectMenu.enabled = active;
		scrollSnap.enabled = active;
	}

	public void QuitGame() {
		Application.Quit();
	}

	/// <summary>
	/// An inspector button that completes levels 0 to 9 on all three difficulties, for 30
	/// CompleteLevel calls.
	/// </summary>
	[Sirenix.OdinInspector.Button]
	public void CheatUnlock10Level() {
		for(int i = 0; i < 10; i++) {
			CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Easy, i);
			CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Hard, i);
			CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Medium, i);
		}
	}
}

/// <summary>
/// A static handoff telling the menu which panel to open after setup: 1 opens chapters, 2 opens
/// upgrades, and other values open nothing. It is reset to -1 after every use, so each request
/// fires once.
/// </summary>
public class AutoNextMenu
{
	//0 - Home | 1 - Chapter | 2 - Upgrade | ...
	public static int keyMenu = -1;

	public static void StartAutoNextUIMenu() {
		if(keyMenu == 1) {
			//From Level On Level Off Home To UI Chapter
			ZUIManager.Instance.OpenMenu("UISelectChapterManager");
		} else if(keyMenu == 2) {
			//From Level On Level Off Home To UI Upgrade
			ZUIManager.Instance.OpenMenu("UISlotUpgrade");
		}
		keyMenu = -1;
	}
}
