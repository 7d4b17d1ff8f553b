/*
 * Fills in and shows a set of small info popups. These are the currency and item tooltips, the
 * random-module panels, a pilot rank-up panel and a new-skill info panel. Every panel is an entry
 * of popupMinis, picked by a hard-coded index, so the order of that array in the Inspector decides
 * which panel each method opens. The Title, Description and Sprite properties write to both
 * generic mini popups at once, so whichever of the two is active shows the content. ClosePopup
 * hides one panel at a time and closes the whole popup through ZUIManager once every panel in
 * popupMinis is hidden.
 */
using System;
using System.Linq;
using DG.Tweening;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UIPopupInfoMini : Singleton<UIPopupInfoMini>
{
    /// <summary>
    /// Indices used by the code: 0 and 1 are the generic mini popups, 2–5 the random kinds, 6 the
    /// rank-up panel and 7 the new-skill panel. ShowInfoSkill therefore needs at least eight
    /// entries.
    /// </summary>
    [Header("All Popup by Index Hierarchy")] public GameObject[] popupMinis;

    /// <summary>
    /// Mini 1 and Mini 2 get the same title, description and icon. Mini 2 also has the shop button
    /// that SetupActionForButtonShopInPopupMini2 wires up.
    /// </summary>
    [Header("Popup Mini 1")] public Image imgIconPopupMini1;
    public TextMeshProUGUI txtTitlePopupMini1;
    public TextMeshProUGUI txtDescriptionPopupMini1;

    [Header("Popup Mini 2")] public Image imgIconPopupMini2;
    public TextMeshProUGUI txtTitlePopupMini2;
    public TextMeshProUGUI txtDescriptionPopupMini2;
    public Button btnOpenShop;

    /// <summary>
    /// ShowPopupUpRankPilot reads txtValueNewRanks by position: 0 is bonus damage, 1 is bonus HP
    /// and 2 is the rank name, so it needs at least three entries.
    /// </summary>
    [Header("Popup Up Rank Pilot")] public Image iconNewRank;
    public RectTransform[] iconUnlockSlotPlaneNewRanks;
    public TextMeshProUGUI[] txtValueNewRanks;

    [Header("Popup Info New Skill Upgrade")]
    public GameObject navNewSkill;

    public RectTransform rectPanelPopupInfoNewSkillUpgrade;
    public GameObject bgOverlayNewSkill;
    /// <summary>
    /// Each button pairs by index with the action and position arrays passed to
    /// OnClickBtnOpenNewSkill.
    /// </summary>
    public Button[] btnOpenNewSkills;
    public Image iconNewSkill;
    public Slider sliderStarUnlockAt;
    public TextMeshProUGUI txtNameNewSkill;
    public TextMeshProUGUI txtDescriptionNewSkill;

    private string _TitlePopup;
    private string _DescriptionPopup;
    private Sprite _SpriteIconInfo;

    /// <summary>
    /// Set these before calling ShowPopupMini for the X*Module and *PlatinumTools kinds. Those
    /// cases cast them to int to index the icon arrays and, for modules, to look up the display
    /// name.
    /// </summary>
    [HideInInspector] public AircraftKind aircraftKind;
    [HideInInspector] public WingmanKind wingmanKind;
    [HideInInspector] public DeviceKind deviceKind;

    /// <summary>
    /// Opens the popup only by its registered name. It neither resets the panels nor fills in any
    /// content.
    /// </summary>
    public static void ForceOpen()
    {
        ZUIManager.Instance.OpenPopup("UI-PopupInfoMini");
    }

    /// <summary>
    /// ShowPopupMini and the other show methods only switch panels on. Calling this first keeps a
    /// panel from an earlier call from staying visible beside the new one.
    /// </summary>
    public void CloseAllPanel()
    {
        for (int i = 0; i < popupMinis.Length; i++)
        {
            popupMinis[i].SetActive(false);
        }
    }

    /// <summary>
    /// The setter pushes the text to both mini popups, not only the one that is about to be shown.
    /// </summary>
    public string TitlePopup
    {
        get { return _TitlePopup; }
        set
        {
            _TitlePopup = value;
            txtTitlePopupMini1.SetText(TitlePopup);
            txtTitlePopupMini2.SetText(TitlePopup);
        }
    }

    public string DescriptionPopup
    {
        get { return _DescriptionPopup; }
        set
        {
            _DescriptionPopup = value;
            txtDescriptionPopupMini1.SetText(DescriptionPopup);
            txtDescriptionPopupMini2.SetText(DescriptionPopup);
        }
    }

    /// <summary>
    /// SetNativeSize resets each icon to the sprite's pixel size. ResizeDeltaIcon, called after
    /// this setter, therefore scales from native size instead of compounding on the previous scale.
    /// </summary>
    public Sprite SpriteIconInfo
    {
        get { return _SpriteIconInfo; }
        set
        {
            _SpriteIconInfo = value;
            imgIconPopupMini1.sprite = SpriteIconInfo;
            imgIconPopupMini1.SetNativeSize();
            imgIconPopupMini2.sprite = SpriteIconInfo;
            imgIconPopupMini2.SetNativeSize();
        }
    }

    /// <summary>
    /// Random kinds open their own panels (2–5) and have no case in ShowPopupMini's content switch.
    /// All other kinds share panels 0/1 and get text and an icon.
    /// </summary>
    public enum PopupMiniKind
    {
        Money,
        Gems,
        HonorPoint,
        XAircraftModule,
        XWingmanModule,
        XDeviceModule,
        GoldenAircraftModule,
        GoldenWingmanModule,
        GoldenDeviceModule,
        RefinedAmmo,
        RefinedGun,
        SystemOverClocking,
        BackUpFuel,
        RandomAircraftModule,
        RandomWingmanModule,
        RandomDeviceModule,
        AircraftPlatinumTools,
        WingmanPlatinumTools,
        DevicePlatinumTools,
        Container,
        RandomBooster
    }


    /// <summary>
    /// Multiplies the current sizeDelta, so it must run right after SpriteIconInfo has reset the
    /// native size. For example, a 32×32 sprite with input 4 becomes 128×128. Calling it twice
    /// without a new sprite scales it twice.
    /// </summary>
    void ResizeDeltaIcon(float input)
    {
        imgIconPopupMini1.rectTransform.sizeDelta *= input;
        imgIconPopupMini2.rectTransform.sizeDelta *= input;
    }

    /// <summary>
    /// Index 0 opens panel 0. Any other value, including negative ones, opens panel 1, the variant
    /// with the shop button.
    /// </summary>
    void OpenPopupByMiniKind(int indexPopupMini)
    {
        if (indexPopupMini == 0) popupMinis[0].SetActive(true);
        else popupMinis[1].SetActive(true);
    }

    /// <summary>
    /// Maps each random kind to one fixed panel. Any other kind falls through and opens nothing.
    /// </summary>
    void OpenPopupRandomMini(PopupMiniKind popupMiniKindInput)
    {
        switch (popupMiniKindInput)
        {
            case PopupMiniKind.RandomAircraftModule:
                popupMinis[2].SetActive(true);
                break;
            case PopupMiniKind.RandomWingmanModule:
                popupMinis[3].SetActive(true);
                break;
            case PopupMiniKind.RandomDeviceModule:
                popupMinis[4].SetActive(true);
                break;
            case PopupMiniKind.RandomBooster:
                popupMinis[5].SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Works in two passes. The first switch decides which panel to activate, and the second sets
    /// the shared title, description and icon. Random kinds match nothing in the second pass, so
    /// the shared properties keep whatever an earlier call left there.
    /// </summary>
    public void ShowPopupMini(PopupMiniKind popupMiniKindInput, int indexPopupMini = 0)
    {
        switch (popupMiniKindInput)
        {
            case PopupMiniKind.Money:
            case PopupMiniKind.Gems:
            case PopupMiniKind.HonorPoint:
            case PopupMiniKind.XAircraftModule:
            case PopupMiniKind.XWingmanModule:
            case PopupMiniKind.XDeviceModule:

            case PopupMiniKind.GoldenAircraftModule:
            case PopupMiniKind.GoldenWingmanModule:
            case PopupMiniKind.GoldenDeviceModule:

            case PopupMiniKind.RefinedAmmo:
            case PopupMiniKind.RefinedGun:
            case PopupMiniKind.SystemOverClocking:
            case PopupMiniKind.BackUpFuel:

            case PopupMiniKind.AircraftPlatinumTools:
            case PopupMiniKind.WingmanPlatinumTools:
            case PopupMiniKind.DevicePlatinumTools:

            case PopupMiniKind.Container:
                OpenPopupByMiniKind(indexPopupMini);
                break;

            case PopupMiniKind.RandomAircraftModule:
            case PopupMiniKind.RandomWingmanModule:
            case PopupMiniKind.RandomDeviceModule:
            case PopupMiniKind.RandomBooster:
                OpenPopupRandomMini(popupMiniKindInput);
                break;
        }

        // Each case sets the sprite before ResizeDeltaIcon, because the resize multiplies the
        // native size that the sprite setter has just restored. The multiplier differs by icon.
        switch (popupMiniKindInput)
        {
            case PopupMiniKind.Money:
                TitlePopup = "Gold";
                DescriptionPopup = "Common currency can be used to purchase module, aircraft, wingman, device and upgrade them";
                SpriteIconInfo = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconMoney;
                ResizeDeltaIcon(2);
                break;
            case PopupMiniKind.Gems:
                TitlePopup = "Gems";
                DescriptionPopup = "Rare currency can be used to buy container, exchange gold";
                SpriteIconInfo = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconGem;
                ResizeDeltaIcon(2);
                break;
            case PopupMiniKind.HonorPoint:
                TitlePopup = "Honor Point";
                DescriptionPopup = "Get Honor in Campaign and Quest to achieve higher career rank";
                SpriteIconInfo = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconHonorPoint;
                ResizeDeltaIcon(3);
                break;

            case PopupMiniKind.XAircraftModule:
                // The name comes from AircraftHandler and the icon from iconAircraftKinds at the
                // enum's integer value, so both depend on aircraftKind having been set beforehand.
                var nameAircraftKind = Singleton<AircraftHandler>.Instance.GetAircraftInfo(aircraftKind).name;
                TitlePopup = $"{nameAircraftKind} Aircraft Module";
                DescriptionPopup = $"Collect enough module to promote \n{nameAircraftKind} Aircraft";
                SpriteIconInfo = PersistentHumbleSingleton<ResourceChapter>.Instance.iconAircraftKinds[(int)aircraftKind];
                ResizeDeltaIcon(4);
                break;
            case PopupMiniKind.XWingmanModule:
                var nameWingmanKind = Singleton<WingmanHandler>.Instance.GetWingmanInfo(wingmanKind).name;
                TitlePopup = $"{nameWingmanKind} Wingman Module";
                DescriptionPopup = $"Collect enough module to promote \n{nameWingmanKind} Wingman";
                SpriteIconInfo = PersistentHumbleSingleton<ResourceChapter>.Instance.iconWingManKinds[(int)wingmanKind];
                ResizeDeltaIcon(3);
                break;
            case PopupMiniKind.XDeviceModule:
                var nameDeviceKind = Singleton<DeviceHandler>.Instance.GetDeviceInfo(deviceKind).name;
                TitlePopup = $"{nameDeviceKind} Device Module";
                DescriptionPopup = $"Collect enough module to promote \n{nameDeviceKind} Device";
                SpriteIconInfo = PersistentHumbleSingleton<ResourceChapter>.Instance.iconDeviceKinds[(int)deviceKind];
                ResizeDeltaIcon(3);
                break;
            case PopupMiniKind.GoldenAircraftModule:
                TitlePopup = "Golden Aircraft Module";
                DescriptionPopup = "Can substitute any regular Aircraft module during promotion";
                SpriteIconInfo = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconGoldenAircraftModule;
                ResizeDeltaIcon(4);
                break;
            case PopupMiniKind.GoldenWingmanModule:
                TitlePopup = "Golden Wingman Module";
                DescriptionPopup = "Can substitute any regular Wingman module during promotion";
                SpriteIconInfo = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconGoldenWingmanModule;
                ResizeDeltaIcon(4);
                break;
            case PopupMiniKind.GoldenDeviceModule:
                TitlePopup = "Golden Device Module";
                DescriptionPopup = "Can substitute any regular Device module during promotion";
                SpriteIconInfo = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconGoldenDeviceModule;
                ResizeDeltaIcon(4);
                break;

            case PopupMiniKind.RefinedAmmo:
                TitlePopup = "Refined Ammo";
                DescriptionPopup = "Increase all Damage dealt by 25%";
                // Booster icons are read by position 0–3 in iconBoostKinds, in the order
                // RefinedAmmo, RefinedGun, SystemOverClocking, BackUpFuel.
                SpriteIconInfo = PersistentHumbleSingleton<ResourceChapter>.Instance.iconBoostKinds[0];
                ResizeDeltaIcon(2);
                break;
            case PopupMiniKind.RefinedGun:
                TitlePopup = "Refined Gun";
                DescriptionPopup = "Increases all Firerate by 25%";
                SpriteIconInfo = PersistentHumbleSingleton<ResourceChapter>.Instance.iconBoostKinds[1];
                ResizeDeltaIcon(2);
                break;
            case PopupMiniKind.SystemOverClocking:
                TitlePopup = "System Overclocking";
                DescriptionPopup = "Decrease all Skill Cooldown by 25%";
                SpriteIconInfo = PersistentHumbleSingleton<ResourceChapter>.Instance.iconBoostKinds[2];
                ResizeDeltaIcon(2);
                break;
            case PopupMiniKind.BackUpFuel:
                TitlePopup = "Back Up Fuel";
                DescriptionPopup = "Increases all Fuel by 25%";
                SpriteIconInfo = PersistentHumbleSingleton<ResourceChapter>.Instance.iconBoostKinds[3];
                ResizeDeltaIcon(2);
                break;
            
            case PopupMiniKind.Container:
                TitlePopup = "Container";
                DescriptionPopup = "Open chest to get supplies, gold, and Module for Promoting";
                // Always shows the first container sprite, scaled by 8.
                SpriteIconInfo = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconContainer[0];
                ResizeDeltaIcon(8);
                break;

            // Platinum tools reuse the per-kind icons, so aircraftKind, wingmanKind or deviceKind
            // must already hold the intended value. The title, by contrast, is fixed text.
            case PopupMiniKind.AircraftPlatinumTools:
                TitlePopup = "Aircraft Platinum Tools";
                DescriptionPopup = "Collect enough tools to craft 10 Star Aircraft";
                SpriteIconInfo = PersistentHumbleSingleton<ResourceChapter>.Instance.iconAircraftKinds[(int)aircraftKind];
                ResizeDeltaIcon(4);
                break;
            case PopupMiniKind.WingmanPlatinumTools:
                TitlePopup = "Wingman Platinum Tools";
                DescriptionPopup = "Collect enough tools to craft 10 Star Wingman";
                SpriteIconInfo = PersistentHumbleSingleton<ResourceChapter>.Instance.iconWingManKinds[(int)wingmanKind];
                ResizeDeltaIcon(3);
                break;
            case PopupMiniKind.DevicePlatinumTools:
                TitlePopup = "Device Platinum Tools";
                DescriptionPopup = "Collect enough tools to craft 10 Star Device";
                SpriteIconInfo = PersistentHumbleSingleton<ResourceChapter>.Instance.iconDeviceKinds[(int)deviceKind];
                ResizeDeltaIcon(3);
                break;
        }
    }

    /// <summary>
    /// RemoveAllListeners keeps repeated setups from stacking handlers. The lambda calls action
    /// when clicked, so a null action fails only at click time.
    /// </summary>
    public void SetupActionForButtonShopInPopupMini2(Action action)
    {
        btnOpenShop.onClick.RemoveAllListeners();
        btnOpenShop.onClick.AddListener(() => { action(); });
    }

    /// <summary>
    /// A panel counts as hidden when activeInHierarchy is false, which also holds when a parent is
    /// inactive. With eight panels, hiding the last visible one gives countHidden == 8 and closes
    /// the popup. A panel not in popupMinis is still deactivated, but the count ignores it.
    /// </summary>
    public void ClosePopup(GameObject panel)
    {
        int countMini = popupMinis.Length;
        int countHidden = 0;
        panel.SetActive(false);

        for (int i = 0; i < countMini; i++)
        {
            if (!popupMinis[i].activeInHierarchy)
                countHidden++;
        }

        if (countHidden == countMini)
        {
            ZUIManager.Instance.ClosePopup(GetComponent<Popup>());
        }
    }

    public void OnClickBtnOpenNewSkill(Action[] action, Vector3[] positionButtonSkills)
    {
        for (int i = 0; i < btnOpenNewSkills.Length; i++)
        {
            // Copying i into a local gives each listener its own index. Capturing i directly would
            // make every button read the loop's final value.
            var index = i;
            btnOpenNewSkills[index].onClick.RemoveAllListeners();
            btnOpenNewSkills[index].onClick.AddListener(() => { action[index](); });
            // Positions are applied as world positions. action and positionButtonSkills need at
            // least as many entries as btnOpenNewSkills.
            btnOpenNewSkills[index].transform.position = positionButtonSkills[index];
        }
    }

    /// <summary>
    /// Opens panel 7 and fills it for one of four upgrade slots. indexNewUpgradeSkill must be 0–3,
    /// otherwise the sprite-index array throws before the switch runs.
    /// </summary>
    public void ShowInfoSkill(string kindNewSkill, int indexNewUpgradeSkill, Vector3 postionBtnNewUpgradeSkill, bool showBG = true)
    {
        popupMinis[7].SetActive(true);
        bgOverlayNewSkill.SetActive(showBG);

        // Places the pointer 0.6 world units below the button, then the info panel 2.1 below the
        // pointer while keeping the panel's own x. For example, a button at y 1.0 puts the pointer
        // at y 0.4 and the panel at y −1.7.
        navNewSkill.transform.position = new Vector3(postionBtnNewUpgradeSkill.x, postionBtnNewUpgradeSkill.y - 0.6f, navNewSkill.transform.position.z);

        rectPanelPopupInfoNewSkillUpgrade.transform.position = new Vector3(rectPanelPopupInfoNewSkillUpgrade.transform.position.x,
            navNewSkill.transform.position.y - 2.1f, rectPanelPopupInfoNewSkillUpgrade.transform.position.z);

        // Matches on a substring, testing "Aircraft" first, so a string holding both words takes
        // the aircraft branch. Any string matching neither word, not only device names, takes the
        // final branch. A null kindNewSkill throws here.
        if (kindNewSkill.Contains("Aircraft"))
        {
            // Aircraft skills map one-to-one onto spriteNewUpgradeSkills 0–3.
            int[] indexSpriteNewSkills = { 0, 1, 2, 3 };
            iconNewSkill.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[indexSpriteNewSkills[indexNewUpgradeSkill]];
            iconNewSkill.SetNativeSize();
            // Doubles the native size that SetNativeSize has just restored, so repeated calls do
            // not grow the icon.
            iconNewSkill.rectTransform.sizeDelta *= 2;
            switch (indexNewUpgradeSkill)
            {
                case 0:
                    // The slider shows the unlock threshold for each slot: 1, 3, 5 and 7 for
                    // indices 0–3. Every branch uses the same thresholds.
                    sliderStarUnlockAt.value = 1;
                    txtNameNewSkill.SetText("Overloaded Weapon");
                    txtDescriptionNewSkill.SetText("Unlocks Overloaded Weapon which fires a barrage of powerful bullet again enemies in 6 seconds");
                    break;
                case 1:
                    sliderStarUnlockAt.value = 3;
                    txtNameNewSkill.SetText("Missile Weapon");
                    txtDescriptionNewSkill.SetText("Unlocks Missile Weapon which has 25% main gun power and automatically fires homing missile ");
                    break;
                case 2:
                    sliderStarUnlockAt.value = 5;
                    txtNameNewSkill.SetText("Backup Weapon");
                    txtDescriptionNewSkill.SetText("Unlocks Backup Weapon which has 15% main gun power and automatically fires straight-lined bullet");
                    break;
                case 3:
                    sliderStarUnlockAt.value = 7;
                    txtNameNewSkill.SetText("Composite Armor");
                    txtDescriptionNewSkill.SetText("Refines Aircraft part by Composite materials to effectively increases its Armor by 20%");
                    break;
            }
        }

        else if (kindNewSkill.Contains("Wingman"))
        {
            // Wingman skills alternate between sprites 4 and 5. Slots 0/2 and 1/3 share an icon.
            int[] indexSpriteNewSkills = { 4, 5, 4, 5 };
            iconNewSkill.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[indexSpriteNewSkills[indexNewUpgradeSkill]];
            iconNewSkill.SetNativeSize();
            iconNewSkill.rectTransform.sizeDelta *= 2;

            switch (indexNewUpgradeSkill)
            {
                case 0:
                    sliderStarUnlockAt.value = 1;
                    txtNameNewSkill.SetText("Refined Ammo");
                    txtDescriptionNewSkill.SetText("Refines ammo to increase Wingman Damage by 10%");
                    break;
                case 1:
                    sliderStarUnlockAt.value = 3;
                    txtNameNewSkill.SetText("Refined Guns");
                    txtDescriptionNewSkill.SetText("Refines guns to increases Wingman Firerate by 10%");
                    break;
                case 2:
                    sliderStarUnlockAt.value = 5;
                    txtNameNewSkill.SetText("Hardened Ammo");
                    txtDescriptionNewSkill.SetText("Hardens ammo to increase furthermore Wingman Damage by 20%");
                    break;
                case 3:
                    sliderStarUnlockAt.value = 7;
                    txtNameNewSkill.SetText("Overclocked Gun");
                    txtDescriptionNewSkill.SetText("Overclock guns to increase furthermore Wingman Firerate by 20%");
                    break;
            }
        }

        else
        {
            // This branch covers every kind that matched neither substring. Its skills alternate
            // between sprites 7 and 6.
            int[] indexSpriteNewSkills = { 7, 6, 7, 6 };
            iconNewSkill.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.spriteNewUpgradeSkills[indexSpriteNewSkills[indexNewUpgradeSkill]];
            iconNewSkill.SetNativeSize();
            iconNewSkill.rectTransform.sizeDelta *= 2;
            switch (indexNewUpgradeSkill)
            {
                case 0:
                    sliderStarUnlockAt.value = 1;
                    txtNameNewSkill.SetText("Refines System");
                    txtDescriptionNewSkill.SetText("Refines System to effectively increase Device Damage by 10%");
                    break;
                case 1:
                    sliderStarUnlockAt.value = 3;
                    txtNameNewSkill.SetText("Refines Heat Sink");
                    txtDescriptionNewSkill.SetText("Refines Heat Sink to effectively decreases Device Cooldown by 10%");
                    break;
                case 2:
                    sliderStarUnlockAt.value = 5;
                    txtNameNewSkill.SetText("Overclocks System ");
                    txtDescriptionNewSkill.SetText("Overclocks System to increase furthermore Device Damage by 20%");
                    break;
                case 3:
                    sliderStarUnlockAt.value = 7;
                    txtNameNewSkill.SetText("Backup Heat Sink");
                    txtDescriptionNewSkill.SetText("Equips more Heat Sinks to decreases furthermore Device Cooldown by 20%");
                    break;
            }
        }
    }

    public void ShowPopupUpRankPilot(int pilotRank)
    {
        // Activates panel 6 without hiding other panels.
        popupMinis[6].SetActive(true);

        //Unlock Slot
        int slotCanUnlock = PilotRankSheet.Get(pilotRank).numberOfSlotCanUnlock;
        // Shows the first slotCanUnlock icons and hides the rest. With four icons and
        // slotCanUnlock = 2, icons 0 and 1 are shown and 2 and 3 are hidden. Zero or less hides
        // all of them, and a value above the array length shows all of them.
        for (int i = 0; i < iconUnlockSlotPlaneNewRanks.Length; i++)
        {
            iconUnlockSlotPlaneNewRanks[i].gameObject.SetActive(i < slotCanUnlock);
        }

        // pilotRank also indexes the rank sprite array, so that array needs one entry for every rank
        // PilotRankSheet can return.
        iconNewRank.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconRankUnlockAircraft[pilotRank];
        iconNewRank.SetNativeSize();
        iconNewRank.rectTransform.sizeDelta *= 2;

        // The ratios are multiplied by 100 for display, so 0.15 renders as "+15%".
        // PilotRankSheet.Get is called again for each line instead of reusing one result.
        txtValueNewRanks[0].SetText("+{0}%", PilotRankSheet.Get(pilotRank).bonusDamageRatio * 100);
        txtValueNewRanks[1].SetText("+{0}%", PilotRankSheet.Get(pilotRank).bonusHpRatio * 100);
        txtValueNewRanks[2].SetText(PilotRankSheet.Get(pilotRank).name);
    }
}
