/*
 * Supplies the menus' sprites and lays out the chapter map. ResourceChapter is a persistent
 * singleton of sprite tables, several indexed by enum values elsewhere, plus one ChapterData per
 * chapter holding its background and the anchored positions of its level buttons. ItemChapterWrap
 * is one page of the chapter carousel driven by UIChapterManager. When a page is centred, it
 * reports its chapter as current. Otherwise it waits a frame, takes the previous or next chapter
 * with wraparound, and redraws. SetupUI marks levels as cleared, current or locked, wires their
 * buttons and draws the path line through the levels reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;
using MoreMountains.Tools;

public class ResourceChapter : PersistentHumbleSingleton<ResourceChapter>
{
    public Sprite sprUnlockLevel, sprLockLevel;

    [Sirenix.OdinInspector.ToggleGroup("resources", "Resources")]
    public bool resources;

    [System.Serializable]
    public class ChapterData
    {
        public Sprite avatarBackground;
        /// <summary>
        /// Entries follow the order of ItemChapterWrap.uiSelectLevels, one per level button, so the
        /// array needs at least as many entries as the page has buttons.
        /// </summary>
        public Vector3[] anchorPos3D = new Vector3[10];

        public void SetupAnchorPosition3D(RectTransform rect, int index)
        {
            rect.anchoredPosition3D = anchorPos3D[index];
        }

        public void SetupAvatarBackground(Image image)
        {
            image.sprite = avatarBackground;
            image.SetNativeSize();
            // The size is taken from the sprite's own pixels first and then scaled, so a 400 by
            // 300 sprite ends at 1040 by 780.
            image.rectTransform.sizeDelta *= 2.6f;
        }
    }

    [Sirenix.OdinInspector.ToggleGroup("resources")]
    public ChapterData[] chapterDatas;

    [HeaderAttribute("Resources Icon Reward")]
    public Sprite sprIconAircraftModuleRandom;
    public Sprite sprIconWingmanModuleRandom;
    public Sprite sprIconDeviceModuleRandom;
    public Sprite sprIconBoostKindRandom;
    
    public Sprite sprIconAircraftDefault;
    public Sprite sprIconWingmanDefault;
    public Sprite sprIconDeviceDefault;
    
    public Sprite sprIconGoldenAircraftModule;
    public Sprite sprIconGoldenWingmanModule;
    public Sprite sprIconGoldenDeviceModule;

    public Sprite sprIconMoney;
    public Sprite sprIconGem;
    public Sprite sprIconHonorPoint;

    public Sprite sprIconEnergy;
    public Sprite sprIconEnergyGold;
    
    public Sprite[] sprIconContainer;

    /// <summary>
    /// Indexed by the integer value of AircraftKind when a list row draws its icon.
    /// </summary>
    public Sprite[] iconAircraftKinds;

    public Sprite[] iconWingManKinds;

    public Sprite[] iconDeviceKinds;
    
    public Sprite[] iconBoostKinds;
    [HeaderAttribute("Resources UI Unlock Rank Aircraft")]
    public Sprite[] sprIconRankUnlockAircraft;

    public Sprite spriteLockNewUpgradeSkill;

    public Sprite[] spriteNewUpgradeSkills, spriteNewUpgradeSkillLocks;

    public Sprite[] spriteIconBells;

    public Sprite[] spriteAvatarPilots;  
    private const string Icon_Path = "Assets/VelviBex/UI/Sprites Small/item reward/";
    private const string Icon_Path_Boost = "Assets/VelviBex/UI/Sprites/Mission/";
}

public class ItemChapterWrap : MonoBehaviour
{
    public UIChapterManager chapterManager;

    [Sirenix.OdinInspector.LabelText("Index Chapter")]
    public int tempIndexChapter;

    [Sirenix.OdinInspector.ToggleGroup("uiGroup","UI Group")]
    public bool uiGroup;

    [System.Serializable]
    public class UISelectLevel
    {
        public RectTransform rectObjectSelect;
        public Button btnSelectLevel;
        public Image iconLevelNormal;
        public Image iconLevelRunning;
        public TextMeshProUGUI textNumberLevel;
        public GameObject parentObjectStar;
        public RectTransform[] stars;
    }

    [Sirenix.OdinInspector.ToggleGroup("uiGroup")]
    public Image backgroundChapter;
    [Sirenix.OdinInspector.ToggleGroup("uiGroup")]
    public UILineRenderer uiLineRender;
    [Sirenix.OdinInspector.ToggleGroup("uiGroup")]
    public UISelectLevel[] uiSelectLevels;

    public Transform uiFxLevelRunning;

    private Vector3 tempPosition;

    private RectTransform rectTransform;
    /// <summary>
    /// Anchored x is compared with this exact value: an equal page counts as centred, and a lower
    /// or higher one as left or right of centre.
    /// </summary>
    private float posXMiddle = 1620f;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    /// <summary>
    /// The centred page writes its chapter to the manager's indexChapter and to CampainLevelManager
    /// at once; every other page defers a frame to choose a neighbour.
    /// </summary>
    public void ResetIndexWrap()
    {
        if(rectTransform.anchoredPosition3D.x == posXMiddle)
        {
            chapterManager.indexChapter = tempIndexChapter;
            Singleton<CampainLevelManager>.Instance.SetChapter(tempIndexChapter);
        }else
        {
            StartCoroutine(DelayResetIndexWrap());
        }
    }

    private IEnumerator DelayResetIndexWrap()
    {
        // The one-frame wait lets the centred page update chapterManager.indexChapter first, so
        // neighbours count from the new current chapter rather than the old one.
        yield return null;
        if(rectTransform.anchoredPosition3D.x < posXMiddle)
        {
            int value = chapterManager.indexChapter - 1;
            // Wraps at the ends: with 5 chapters and current index 0, the left page shows chapter
            // 4, and on the right a current index of 4 gives chapter 0.
            if(value < 0)
            {
                value = chapterManager.maxCountChapter - 1;
            }
            tempIndexChapter = value;
        }else if(rectTransform.anchoredPosition3D.x > posXMiddle)
        {
            int value = chapterManager.indexChapter + 1;
            if(value >= chapterManager.maxCountChapter)
            {
                value = 0;
            }
            tempIndexChapter = value;
        }
        // A page found exactly at the centre after the wait keeps its tempIndexChapter and is
        // still redrawn.
        SetupUI();
    }

    public void SetupUI()
    {
        int numberOfUnlocked = Singleton<CampainLevelManager>.Instance.GetCampainChapter(tempIndexChapter).NumberOfUnlockedLevel();
        // Turns the count into the index of the current level: with 3 unlocked, buttons 0 and 1
        // show as cleared, button 2 as running and the rest as locked. With none unlocked it
        // becomes -1 and every button shows locked.
        numberOfUnlocked--;
        int count = uiSelectLevels.Length;
        ResourceChapter.ChapterData chapterData = PersistentHumbleSingleton<ResourceChapter>.Instance.chapterDatas[tempIndexChapter];
        chapterData.SetupAvatarBackground(backgroundChapter);
        Transform tempTransfromEffectRunning = null;
        for (int i = 0; i < count; i++)
        {
            int numberLevelIndex = i;
            UISelectLevel uiLevel = uiSelectLevels[i];
            chapterData.SetupAnchorPosition3D(uiLevel.rectObjectSelect, numberLevelIndex);
            if(numberLevelIndex < numberOfUnlocked)
            {
                uiLevel.btnSelectLevel.targetGraphic = uiLevel.iconLevelNormal;
                    uiLevel.iconLevelNormal.sprite = ResourceChapter.Instance.sprUnlockLevel;
                    uiLevel.iconLevelNormal.SetNativeSize();
                uiLevel.iconLevelNormal.gameObject.SetActive(true);
                uiLevel.iconLevelRunning.gameObject.SetActive(false);
                uiLevel.parentObjectStar.SetActive(true);
            }else if(numberLevelIndex == numberOfUnlocked)
            {
                uiLevel.btnSelectLevel.targetGraphic = uiLevel.iconLevelRunning;
                uiLevel.iconLevelNormal.gameObject.SetActive(false);
                uiLevel.iconLevelRunning.gameObject.SetActive(true);
                // Remembered so the running-level effect can be placed on this button after the
                // loop.
                tempTransfromEffectRunning = uiLevel.iconLevelRunning.transform;
                uiLevel.parentObjectStar.SetActive(true);
            }
            else
            {
                uiLevel.btnSelectLevel.targetGraphic = uiLevel.iconLevelNormal;
                uiLevel.iconLevelNormal.sprite = ResourceChapter.Instance.sprLockLevel;
                    uiLevel.iconLevelNormal.SetNativeSize();
                uiLevel.iconLevelNormal.gameObject.SetActive(true);
                uiLevel.iconLevelRunning.gameObject.SetActive(false);
                uiLevel.parentObjectStar.SetActive(false);
            }
            // listLevelInChapter needs an entry for every button on the page.
            var levelInfo = Singleton<CampainLevelManager>.Instance.GetCampainChapter(tempIndexChapter).listLevelInChapter[numberLevelIndex];
            uiLevel.textNumberLevel.SetText("{0}", levelInfo.number + 1);
            uiLevel.btnSelectLevel.onClick.RemoveAllListeners();
            // The lambda keeps this iteration's levelInfo, uiLevel and index but reads
            // tempIndexChapter at click time, so it opens the chapter the page shows then. With
            // fewer than 3 stars it arms the star effect that UIChapterManager plays on return.
            uiLevel.btnSelectLevel.onClick.AddListener(() => 
            {
                if(levelInfo.numberOfStar < 3)
                {
                    UIChapterManager.acceptFxStarLevel = true;
                }
                UIChapterManager.positionLevelSelected = uiLevel.rectObjectSelect.transform.position;
                Singleton<CampainLevelManager>.Instance.OpenLevel(numberLevelIndex, tempIndexChapter);
                ZUIManager.Instance.OpenPopup("UIRoot_SelectModeGameManager");
            });
            // Star j shows while j is below numberOfStar; 2 stars show the first two of three.
            for (int j = 0; j < 3; j++)
            {
                uiLevel.stars[j].gameObject.SetActive(j < levelInfo.numberOfStar);
            }
        }
        if(tempTransfromEffectRunning != null)
        {
            uiFxLevelRunning.gameObject.SetActive(true);
            uiFxLevelRunning.transform.position = tempTransfromEffectRunning.position;
        }else
        {
            uiFxLevelRunning.gameObject.SetActive(false); 
        }
        // Points up to the current level take their anchors, and later points repeat the last one,
        // so the line ends at the current level. tempPosition is a field, so at -1 every point
        // reuses the value left by the previous call.
        for (int i = 0; i < count; i++)
        {
            if(i <= numberOfUnlocked)
            {
                tempPosition = chapterData.anchorPos3D[i];
                uiLineRender.Points[i] = tempPosition;
            }else
            {
                uiLineRender.Points[i] = tempPosition; 
            }
        }
        uiLineRender.Resoloution = 1;
    }
}
