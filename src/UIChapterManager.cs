/*
 * Runs the chapter select screen. It steps the ScrollSnapWrap carousel of ItemChapterWrap pages
 * each frame and watches two values with UniRx. A change of the carousel's actualIndex restarts
 * the tagged box zoom tween. A change of indexChapter, which the centred page writes, redraws the
 * chapter name and supply container. Start seeds the first page with CampainLevelManager's current
 * chapter, plays the star effect after a finished level, wires the game mode buttons and lights
 * red dots. The statics positionLevelSelected and acceptFxStarLevel are written by a level button
 * before play and read here on return.
 */
using System;
using DG.Tweening;
using MoreMountains.Tools;
using Sirenix.OdinInspector;
using SkyGameKit;
using Spine.Unity;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UIChapterManager : MonoBehaviour
{
    public ScrollSnapExtension.ScrollSnapWrap scrollWrap;
    public int indexChapter;
    public int maxCountChapter;
    public ItemChapterWrap[] itemChapters;

    [Header("UI")]
    public RectTransform groupButtonNavUIChapterManager;

    public Button btnCloseSelectChapter;
    public GameObject fxStarLevelObject;
    public RectTransform targetFxUIProfiler;
    public TMPro.TextMeshProUGUI txtValueStarChapter;
    public Button btnOpenContainer;
    public SkeletonGraphic skeContainer;
    public TMPro.TextMeshProUGUI txtNameChapter;

    [Header("Nav Game Mode")]
    public Button[] btnNavGameModes;

    [Header("Red Dot Notify - ModeGame")]
    public GameObject[] redDotNotifys;

    private PopupReceiveRewardContainer popupReward;
    public static Vector3 positionLevelSelected;
    public static bool acceptFxStarLevel = false;
    Tween tweenBoxChapter;
    const string TAG_TWEEN_BOX_CHAPTER = "ZoomBoxChapter";
    bool runTagTweenBoxChapter;

    void Awake()
    {
        this.ObserveEveryValueChanged(x => x.scrollWrap.actualIndex)
            .Subscribe(_ =>
            {
                DOTween.Restart(TAG_TWEEN_BOX_CHAPTER);
            }).AddTo(this);
        // Marks the tween as running so OnEnable does not restart it a second time right after
        // Awake.
        runTagTweenBoxChapter = true;
    }

    void Start()
    {
        btnCloseSelectChapter.onClick.AddListener(() =>
        {
            Back();
        });

        indexChapter = CampainLevelManager.Instance.CurrentChapter;
        // The subscription sees indexChapter's current value first, so the chapter name and
        // container are drawn once at start, not only on later changes.
        this.ObserveEveryValueChanged(x => x.indexChapter).Subscribe(a =>
        {
            GetInfoChapter(a);
        }).AddTo(this);
        // Only the first page is filled here; the other pages get their chapter when
        // ResetDetailChapter runs.
        itemChapters[0].tempIndexChapter = indexChapter;
        itemChapters[0].SetupUI();
        scrollWrap.SetupSnap();

        // Both flags are cleared straight after, so the effect plays at most once per completed
        // level.
        if (CampainLevelManager.flagCompleteCampainLevel && acceptFxStarLevel)
            SpawnStarCompleteLevel();
            
        CampainLevelManager.flagCompleteCampainLevel = false;
        acceptFxStarLevel = false;

        for (int i = 0; i < btnNavGameModes.Length; i++)
        {
            var tempIndex = i;
            // Buttons for which IsIntIn(0, 1) holds are set interactable here; the rest keep the
            // state set on them.
            if(tempIndex.IsIntIn(0, 1))
                btnNavGameModes[tempIndex].interactable = true;
            // tempIndex copies i so each listener opens its own mode; the cast ties button order
            // to the GameModeKind order.
            btnNavGameModes[tempIndex].onClick.AddListener(() =>
            {
                ZUIManager.Instance.OpenPopup("UI-GameMode");
                ZUIManager.Instance.CurActivePopup.transform.FindInChildren("Panel").GetComponent<UIModeGame>().SetupUIGameMode((UIModeGame.GameModeKind)tempIndex);
            });
        }

        CheckRedDotNotifyModeGame();
    }

    void CheckRedDotNotifyModeGame()
    {
        // Each check runs before its GetTurnRemain is read. Red dots are only switched on here,
        // never off.
        BombardingLevelManager.Instance.CheckBombarding();
        if (BombardingLevelManager.Instance.GetTurnRemain() > 0)
            redDotNotifys[0].SetActive(true);

        ProtectionLevelManager.Instance.CheckProtection();
        if (ProtectionLevelManager.Instance.GetTurnRemain() > 0)
            redDotNotifys[1].SetActive(true);
    }

    [Button]
    void SpawnStarCompleteLevel()
    {
        var fxStarLevel = Instantiate(fxStarLevelObject);
        fxStarLevel.SetActive(true);
        fxStarLevel.transform.localScale = Vector3.one;
        fxStarLevel.transform.position = positionLevelSelected;

        // The effect rises one unit over 0.25 s, waits 0.85 s, then travels to targetFxUIProfiler
        // at 25 units per second and deactivates itself.
        fxStarLevel.transform.DOMoveY(1, 0.25f).SetRelative().OnComplete(() =>
        {
            DOVirtual.DelayedCall(0.85f, () =>
            {
                fxStarLevel.transform.DOMove(targetFxUIProfiler.transform.position, 25f).SetSpeedBased().OnComplete(() =>
                {
                    fxStarLevel.SetActive(false);
                });
            });
        });
    }
    void OnEnable()
    {
        // Restarts the tagged tween only when the screen comes back after OnDisable cleared the
        // flag.
        if (!runTagTweenBoxChapter)
        {
            runTagTweenBoxChapter= true;
            DOTween.Restart(TAG_TWEEN_BOX_CHAPTER);
            Debug.Log("RESTART TWEEN BOX CHAPTER");
        }
    }
    void OnDisable()
    {
        runTagTweenBoxChapter = false;
    }
    /// <summary>
    /// Button listeners are cleared on each call, so the container button only claims while a
    /// container is ready and unclaimed. When it is ready and claimed, only box 2 changes the
    /// animation and shows Complete; other boxes leave the previous animation and text. Ready and
    /// unclaimed shakes box 0, 1 or 2; not ready shows it closed. Both of these show the stars
    /// still needed out of 10.
    /// </summary>
    void GetInfoChapter(int chapter)
    {
        var chapterInfo = CampainLevelManager.Instance.GetCampainChapter(chapter);
        txtNameChapter.SetText(chapterInfo.name);
        btnOpenContainer.onClick.RemoveAllListeners();
        if (chapterInfo.IsReadyOpenContainerSupply())
        {
            if (chapterInfo.IsClaimContainerSupply())
            {
                if(chapterInfo.GetCurrentContainerBox() == 2)
                {
                     skeContainer.AnimationState.SetAnimation(0, "open_idle8", false);
                     txtValueStarChapter.SetText("Complete");
                }
            }
            else
            {
                switch (chapterInfo.GetCurrentContainerBox())
                {
                    case 0:
                        skeContainer.AnimationState.SetAnimation(0, "shake_idle3", true);
                        break;
                    case 1:
                        skeContainer.AnimationState.SetAnimation(0, "shake_idle4", true);
                        break;
                    case 2:
                        skeContainer.AnimationState.SetAnimation(0, "shake_idle5", true);
                        break;
                }

                btnOpenContainer.onClick.AddListener(() =>
                {
                    // The steps run in order: open the reward popup, claim, save, then refresh.
                    // The refresh reads indexChapter, not the captured chapter.
                    OpenContainerSupply();
                    chapterInfo.ClaimContainerSupply();
                    CampainLevelManager.Instance.SaveCampainChapter(chapter);
                    // Redrawing at once swaps the shaking box for the next state and removes this
                    // listener, so a second tap cannot claim twice.
                    GetInfoChapter(indexChapter);
                });

                txtValueStarChapter.SetText("<sprite=12>{0}/10", chapterInfo.GetStarToOpenNextContainer());
            }
        }
        else
        {
            switch (chapterInfo.GetCurrentContainerBox())
            {
                case 0:
                    skeContainer.AnimationState.SetAnimation(0, "close_idle6", true);
                    break;
                case 1:
                    skeContainer.AnimationState.SetAnimation(0, "close_idle7", true);
                    break;
                case 2:
                    skeContainer.AnimationState.SetAnimation(0, "close_idle8", true);
                    break;
            }
            
            txtValueStarChapter.SetText("<sprite=12>{0}/10", chapterInfo.GetStarToOpenNextContainer());
        }
    }


    void Update()
    {
        // The carousel's position easing is stepped here once per frame.
        scrollWrap.UpdateLerp();
    }

    [Button]
    public void ResetDetailChapter()
    {
        foreach (var item in itemChapters)
        {
            item.ResetIndexWrap();
        }
    }

    public void Back()
    {
        ZUIManager.Instance.Back();
    }

    public void OpenPanelShop()
    {
        ZUIManager.Instance.OpenPopup("UI-PanelShop");
        ZUIManager.Instance.CurActivePopup.GetComponent<PanelShop>().ForceOpenTabShop(3);
    }

    public void OpenPanelShopEnergy()
    {
        ZUIManager.Instance.OpenPopup("UI-ShopEnergy");
    }
    void OpenContainerSupply()
    {
        ZUIManager.Instance.OpenPopup("Popup_UIPanelOpenShopContainer");
        // The component is looked up only the first time, from the popup active right after
        // opening, and reused on later opens.
        if (popupReward == null)
            popupReward = ZUIManager.Instance.CurActivePopup.GetComponent<PopupReceiveRewardContainer>();
        popupReward.ForceOpenShop(4, 1);
    }
}
