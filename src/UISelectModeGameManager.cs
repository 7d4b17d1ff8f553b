using System;
using System.Collections.Generic;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level popup ("UIRoot_SelectModeGameManager"), opened from a level of the chapter map. Shows the
/// level and the rewards of the chosen difficulty, prepares boosts and plays the level.
/// </summary>
public class UISelectModeGameManager : MonoBehaviour
{
    [Header("UI")]
    public Toggle[] toggleDifficultys;
    /// <summary>
    /// One per BoosterKind, in the enum's order.
    /// </summary>
    public Button[] btnBoosts;
    public Button btnPlayGame;

    public TextMeshProUGUI txtNameLevel;
    public TextMeshProUGUI txtNotify;
    public ItemReward[] itemRewards;

    [Serializable]
    public class ItemReward
    {
        public Image imgIcon;
        public TextMeshProUGUI txtAmount;
    }

    /// <summary>
    /// The campaign level scene; its name holds "Level", which DeviceController checks.
    /// </summary>
    const string SCENE_LEVEL = "Level";

    void Awake()
    {
        for (int i = 0; i < toggleDifficultys.Length; i++)
        {
            var difficult = (DifficultKind) i;
            toggleDifficultys[i].onValueChanged.AddListener(isOn =>
            {
                if (isOn)
                    Singleton<CampainLevelManager>.Instance.ChooseDifficult(difficult);
            });
        }

        for (int i = 0; i < btnBoosts.Length; i++)
        {
            var kind = (BoosterKind) i;
            btnBoosts[i].onClick.AddListener(() => { Singleton<BoostHandler>.Instance.ChooseBoost(kind); });
        }

        btnPlayGame.onClick.AddListener(PlayGame);
    }

    /// <summary>
    /// OpenLevel has chosen the difficulty before the popup opens, so the level is shown here.
    /// Setting isOn raises no change event if the toggle was already on.
    /// </summary>
    void OnEnable()
    {
        CampainLevelManager.OnChooseDifficult += ShowLevel;
        CampainLevelManager.OnPlayGameFailed += OnPlayGameFailed;
        txtNotify.SetText("");
        DifficultKind difficult = Singleton<CampainLevelManager>.Instance.CurrentDifficult;
        for (int i = 0; i < toggleDifficultys.Length; i++)
        {
            toggleDifficultys[i].isOn = i == (int) difficult;
        }
        Singleton<CampainLevelManager>.Instance.ChooseDifficult(difficult);
    }

    void OnDisable()
    {
        CampainLevelManager.OnChooseDifficult -= ShowLevel;
        CampainLevelManager.OnPlayGameFailed -= OnPlayGameFailed;
    }

    void ShowLevel(CampainLevel level, LevelRewardInfo reward)
    {
        txtNameLevel.SetText(level.GetNameOfLevel());
        List<Tuple<GameUnit, object>> rewards = reward.GetListReward();
        for (int i = 0; i < itemRewards.Length; i++)
        {
            itemRewards[i].imgIcon.gameObject.SetActive(i < rewards.Count);
            if (i >= rewards.Count)
                continue;
            // Scalars hold their amount; modules and boosts a KeyValuePair of kind and amount.
            switch (rewards[i].Item2)
            {
                case int amount:
                    ShowReward(itemRewards[i], rewards[i].Item1, -1, amount);
                    break;
                case KeyValuePair<AircraftKind, int> aircraft:
                    ShowReward(itemRewards[i], rewards[i].Item1, (int) aircraft.Key, aircraft.Value);
                    break;
                case KeyValuePair<WingmanKind, int> wingman:
                    ShowReward(itemRewards[i], rewards[i].Item1, (int) wingman.Key, wingman.Value);
                    break;
                case KeyValuePair<DeviceKind, int> device:
                    ShowReward(itemRewards[i], rewards[i].Item1, (int) device.Key, device.Value);
                    break;
                case KeyValuePair<BoosterKind, int> boost:
                    ShowReward(itemRewards[i], rewards[i].Item1, (int) boost.Key, boost.Value);
                    break;
            }
        }
    }

    void ShowReward(ItemReward item, GameUnit kind, int indexKind, int amount)
    {
        Singleton<EzDataBindingMenu>.Instance.SetupImageWithUnitKind(item.imgIcon, kind, indexKind);
        item.txtAmount.SetText("{0}", amount);
    }

    /// <summary>
    /// Nothing is spent unless CheckCanPlayLevel passes; under the premium subscription, which it
    /// lets play without energy, none is spent.
    /// </summary>
    void PlayGame()
    {
        CampainLevelManager campain = Singleton<CampainLevelManager>.Instance;
        if (!campain.CheckCanPlayLevel(campain.CurrentLevel, campain.CurrentDifficult))
            return;
        if (!SubscriptionOfferWrapper.IsInSubscription("PremiumStatusSubscription"))
            Singleton<GameUnitWrapper>.Instance.AddEnergy(-EnergyWrapper.GetEnergyToPlay(campain.CurrentLevel, campain.CurrentDifficult));
        Singleton<LoadingManager>.Instance.LoadingSceneWithAnimation(SCENE_LEVEL);
    }

    void OnPlayGameFailed(string reason)
    {
        if (reason == "NotEnoughEnergy")
            FindObjectOfType<UIChapterManager>().OpenPanelShopEnergy();
        else
            txtNotify.SetText(reason);
    }
}
