/*
 * Runs the end-of-level screen: Start logs the result to Firebase analytics, credits kill and
 * distance quests, and plays the victory or defeat animation picked by the static win flag. When
 * that animation has moved into place, the score counts up and Wait fills two reward panels from
 * the level's reward list, the currency panel first and then the item slots. The two setup methods
 * share currencyRewardCount, which tells the item panel how many leading list entries the currency
 * panel already showed. They also share coroutineSlotReward, so each one stops the other's pending
 * button reveal. OpenNextSceneChapter leaves for the menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using MoreMountains.Tools;
using SkyGameKit;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EndGame : MonoBehaviour
{
    /// <summary>
    /// Tween sequence that the score, ring and currency counters are appended to; each setup method
    /// replaces it with a new one, so later appends go to the newest sequence.
    /// </summary>
    Sequence mySequence;
    /// <summary>
    /// Static, so the value set before this screen's Start runs picks victory or defeat; it
    /// defaults to true.
    /// </summary>
    public static bool win = true;
    public GameObject uiVictoryAnim;
    public RectTransform rectIconVictory;
    public GameObject uiDefeatAnim;
    public RectTransform rectIconDefeat;

    public GameObject premiumOffer;

    public GameObject RingCollect;
    public TextMeshProUGUI txtRing;
    /// <summary>
    /// Static final score; ActiveWin and ActiveLose count txtScore up from 0 to it over one second.
    /// </summary>
    public static int score;
    public TextMeshProUGUI txtScore;

    /// <summary>
    /// Seconds the victory or defeat animation waits before it moves to its icon position.
    /// </summary>
    private float time_delay_move_icon = 1.5f;

    /// <summary>
    /// Cached waits reused by TimingActiveSlotReward: 0.08 s before the first button, 0.035 s
    /// between the next ones.
    /// </summary>
    private WaitForSeconds waitShowSlotReward = new WaitForSeconds(0.08f);
    private WaitForSeconds waitShowNextSlotReward = new WaitForSeconds(0.035f);

    /// <summary>
    /// One item slot in the panel filled by SetupActiveSlotReward; slot i shows reward list entry
    /// i.
    /// </summary>
    [System.Serializable]
    public class UIGroupSlotReward
    {
        public GameObject slotItemObject;
        public Button btnSelectSlotItem;
        public Image iconSlotItemObject;
        public TextMeshProUGUI txtAmountItem;
        public GameObject iconModule;
    }

    /// <summary>
    /// Item slots, indexed by position in the reward list; TimingActiveSlotReward reveals the
    /// buttons of this array for both setup methods.
    /// </summary>
    [Sirenix.OdinInspector.TableList]
    public UIGroupSlotReward[] uiGruopSlotRewards;
    /// <summary>
    /// One slot in the currency panel filled by SetupActiveSlotReward1.
    /// </summary>
    [System.Serializable]
    public class UIGroupSlotReward1
    {
        public GameObject slotItemObject;
        public Button btnSelectSlotItem;
        public Image iconSlotItemObject;
        public TextMeshProUGUI txtAmountItem;
        public GameObject iconModule;
    }
    /// <summary>
    /// Currency slots: index 0 always shows Money and index 1 always shows Gem, whatever order the
    /// list gives them in.
    /// </summary>
    [Sirenix.OdinInspector.TableList]
    public UIGroupSlotReward1[] uiGruopSlotRewards1;

    /// <summary>
    /// Handle of the running button reveal, shared by both setup methods so a new setup stops the
    /// previous reveal.
    /// </summary>
    private Coroutine coroutineSlotReward;
    /// <summary>
    /// Number of Money and Gem entries SetupActiveSlotReward1 found among the first two list
    /// entries; it starts at 0 and is only ever increased.
    /// </summary>
    private int currencyRewardCount = 0;
    private void Start()
    {
        mySequence = DOTween.Sequence();
        if (win) {
            // The level number sent to analytics is the stored currentlevel plus one, so a stored
            // 0 is logged as 1.
            FalconFirebaseLogger.LevelComplete(GameDataInfo.ConvertToFireBaseDifficult(Singleton<CampainLevelManager>.Instance.CurrentDifficult), PersistentSingleton<GameStatistic>.Instance.currentlevel + 1);
            ActiveWin();
        } else {
            FalconFirebaseLogger.LevelFail(GameDataInfo.ConvertToFireBaseDifficult(Singleton<CampainLevelManager>.Instance.CurrentDifficult), PersistentSingleton<GameStatistic>.Instance.currentlevel + 1);
            ActiveLose();
        }
        // One WavePower event per recorded wave; each event also carries the level of the aircraft
        // held by slot 0 and the pilot rank, which are the same for every wave.
        for (int i = 0, amountPowerWaveLevel = PersistentSingleton<GameStatistic>.Instance.listWavePowerInfoFireBase.Count; i < amountPowerWaveLevel; i++) {
            FalconFirebaseLogger.LogEvent("WavePower", 
            new Firebase.Analytics.Parameter("WaveName", PersistentSingleton<GameStatistic>.Instance.listWavePowerInfoFireBase[i].Name),
            new Firebase.Analytics.Parameter("HpLost", PersistentSingleton<GameStatistic>.Instance.listWavePowerInfoFireBase[i].Power),
            new Firebase.Analytics.Parameter("DeathBullet", PersistentSingleton<GameStatistic>.Instance.listWavePowerInfoFireBase[i].deathBulletNumber),
            new Firebase.Analytics.Parameter("Plane", Singleton<AircraftHandler>.Instance.GetAircraftInfo(Singleton<SlotHandler>.Instance.GetSlot(0).aircraftHolding.Value).GetLevel()),
            new Firebase.Analytics.Parameter("UserRank", UserInfoDataWrapper.GetUserInfo().pilotRank));
        }
        // Feeds this run's aircraft, tank, ship and boss kill counts to QuestSheet entries 11, 10,
        // 9 and 12, and the flown distance to entry 0.
        Singleton<QuestHandler>.Instance.DoTheQuest(QuestSheet.Get(11).name, PersistentSingleton<GameStatistic>.Instance.enemyAircraftKilledNumber);
    	Singleton<QuestHandler>.Instance.DoTheQuest(QuestSheet.Get(10).name, PersistentSingleton<GameStatistic>.Instance.enemyTankKilledNumber);
    	Singleton<QuestHandler>.Instance.DoTheQuest(QuestSheet.Get(9).name, PersistentSingleton<GameStatistic>.Instance.enemyShipKilledNumber);
    	Singleton<QuestHandler>.Instance.DoTheQuest(QuestSheet.Get(12).name, PersistentSingleton<GameStatistic>.Instance.enemyBossKilledNumber);
    	// Distance is scaled by 100 and truncated, so 2.345 becomes 234.
    	Singleton<QuestHandler>.Instance.DoTheQuest(QuestSheet.Get(0).name, (int)(PersistentSingleton<GameStatistic>.Instance.flyKilometerNumber * 100));
    }

    IEnumerator Wait()
    {
        // Both reward panels read the same list. SetupActiveSlotReward1 must run first because it
        // sets currencyRewardCount, which is where SetupActiveSlotReward starts.
        List<System.Tuple<GameUnit, object>> levelRewardInfo = Singleton<CampainLevelManager>.Instance.rewardToShow.GetListReward();
        SetupActiveSlotReward1(levelRewardInfo);
        if (PersistentSingleton<GameStatistic>.Instance.isOpenEventNoel)
        {
            SetEventNoel();
        }
        // The currency panel gets 0.1 s before SetupActiveSlotReward replaces mySequence and stops
        // the reveal coroutine that the currency panel started.
        yield return new WaitForSeconds(0.1f);
        SetupActiveSlotReward(levelRewardInfo);
    }

    private void SetEventNoel()
    {
        // The ring panel stays hidden when no rings were collected; with 50 rings the counter runs
        // from 0 to 50 over 50 × 0.03 = 1.5 s.
        if (PersistentSingleton<GameStatistic>.Instance.ring > 0)
        {
            RingCollect.SetActive(true);
            mySequence.Append(
                DOTween.To(x =>
            {
                txtRing.text = (int)x + string.Empty;
            }, 0, PersistentSingleton<GameStatistic>.Instance.ring, PersistentSingleton<GameStatistic>.Instance.ring * 0.03f)
            );
        }
        else
        {
            RingCollect.SetActive(false);
        }
    }

    private void ActiveWin()
    {
        // Spawns the victory prefab, queues its looping stand animation, and after
        // time_delay_move_icon seconds slides it vertically to rectIconVictory's height over 0.5
        // s. Only when that move completes do the idle loop, the FadeOutVictory tweens, the score
        // count and the rewards start, so the rewards begin about 2 s after Start.
        var gameObjVictory = Instantiate(uiVictoryAnim);
        SkeletonAnimation ske = gameObjVictory.transform.GetComponentInChildren<SkeletonAnimation>();
        ske.state.AddAnimation(0, "stand", true, 0f);
        DOVirtual.DelayedCall(time_delay_move_icon, () =>
        {
            gameObjVictory.transform.DOMoveY(rectIconVictory.transform.position.y, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                ske.state.AddAnimation(0, "idle", true, 0f);
                DOTween.Play("FadeOutVictory");
                mySequence.Append(DOTween.To(x =>
                {
                    txtScore.text = (int)x + string.Empty;
                }, 0, score, 1f));
                StartCoroutine(Wait());
            });
        });
        // The sound plays at once, not after the delay.
        MasterAudio.PlaySound("UiSfx_Victory");
    }

    private void ActiveLose()
    {
        // Same steps as ActiveWin, with the defeat prefab, rectIconDefeat, the FadeOutDefeat
        // tweens and the failed sound.
        var gameObjDefeat = Instantiate(uiDefeatAnim);
        SkeletonAnimation ske = gameObjDefeat.transform.GetComponentInChildren<SkeletonAnimation>();
        ske.state.AddAnimation(0, "stand", true, 0f);
        DOVirtual.DelayedCall(time_delay_move_icon, () =>
        {
            gameObjDefeat.transform.DOMoveY(rectIconDefeat.transform.position.y, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                ske.state.AddAnimation(0, "idle", true, 0f);
                DOTween.Play("FadeOutDefeat");
                mySequence.Append(DOTween.To(x =>
                {
                    txtScore.text = (int)x + string.Empty;
                }, 0, score, 1f));
                StartCoroutine(Wait());
            });
        });
        MasterAudio.PlaySound("UiSfx_Failed");
    }
    
    public void SetupActiveSlotReward(List<System.Tuple<GameUnit, object>> listReward)
    {
        // A new sequence; tweens appended earlier stay on the previous one.
        mySequence = DOTween.Sequence();
        for (int i = 0; i < uiGruopSlotRewards.Length; i++)
        {
            uiGruopSlotRewards[i].slotItemObject.SetActive(false);
        }
        // Stops the reveal started by SetupActiveSlotReward1, since both methods store their
        // reveal in coroutineSlotReward.
        if (coroutineSlotReward != null)
        {
            StopCoroutine(coroutineSlotReward);
        }

        int amount = listReward.Count;
        // Slot i shows list entry i, so uiGruopSlotRewards needs at least listReward.Count
        // entries. Entries before currencyRewardCount are skipped.
        for (int i = currencyRewardCount; i < amount; i++)
        {
            var groupSlotReward = uiGruopSlotRewards[i];
            groupSlotReward.slotItemObject.SetActive(true);

            // Item2 must hold the type each case casts to: a boxed int for HonorPoint and Energy,
            // and a KeyValuePair of kind and count for the module and Boost units. For those, the
            // kind's enum value indexes the matching icon array, so a kind of value 2 uses element
            // 2.
            switch (listReward[i].Item1)
            {
                case GameUnit.HonorPoint:
                    groupSlotReward.txtAmountItem.SetText("{0}",(int)listReward[i].Item2);
                    groupSlotReward.iconModule.SetActive(false);
                    groupSlotReward.iconSlotItemObject.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconHonorPoint;
                    break;

                case GameUnit.Energy:
                    groupSlotReward.txtAmountItem.SetText("{0}", (int)listReward[i].Item2); 
                    groupSlotReward.iconModule.SetActive(false);
                    groupSlotReward.iconSlotItemObject.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconEnergy;
                    break;

                case GameUnit.ModuleAircraft:
                    groupSlotReward.iconModule.SetActive(true);
                    var aircraftReward = ((KeyValuePair<AircraftKind, int>)listReward[i].Item2);
                    groupSlotReward.iconSlotItemObject.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconAircraftKinds[(int)aircraftReward.Key];
                    groupSlotReward.txtAmountItem.SetText("{0}", aircraftReward.Value);
                    break;

                case GameUnit.ModuleWingman:
                    groupSlotReward.iconModule.SetActive(true);
                    var wingmanReward = ((KeyValuePair<WingmanKind, int>)listReward[i].Item2);
                    groupSlotReward.iconSlotItemObject.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconWingManKinds[(int)wingmanReward.Key];
                    groupSlotReward.txtAmountItem.SetText("{0}", wingmanReward.Value);
                    break;

                case GameUnit.ModuleDevice:
                    groupSlotReward.iconModule.SetActive(true);
                    var deviceReward = ((KeyValuePair<DeviceKind, int>)listReward[i].Item2);
                    groupSlotReward.iconSlotItemObject.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconDeviceKinds[(int)deviceReward.Key];
                    groupSlotReward.txtAmountItem.SetText("{0}", deviceReward.Value);
                    break;

                case GameUnit.Boost:
                    var boostReward = ((KeyValuePair<BoosterKind, int>)listReward[i].Item2);
                    groupSlotReward.iconSlotItemObject.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconBoostKinds[(int)boostReward.Key];
                    groupSlotReward.txtAmountItem.SetText("{0}", boostReward.Value);
                    groupSlotReward.iconModule.SetActive(false);
                    break;
            }
            // Resizes the icon to its sprite's own pixel size.
            groupSlotReward.iconSlotItemObject.SetNativeSize();
        }
        // Reveals buttons for all amount slots from index 0, including those before
        // currencyRewardCount. Example: the list [Money 100, Gem 5, Energy 3] gives
        // currencyRewardCount 2, slot 2 is filled with Energy, and the buttons of slots 0 to 2
        // appear.
        coroutineSlotReward = StartCoroutine(TimingActiveSlotReward(amount));
    }

    public void SetupActiveSlotReward1(List<System.Tuple<GameUnit, object>> listReward)
    {
        mySequence = DOTween.Sequence();
        for (int i = 0; i < uiGruopSlotRewards1.Length; i++)
        {
            uiGruopSlotRewards1[i].slotItemObject.SetActive(false);
        }
        if (coroutineSlotReward != null)
        {
            StopCoroutine(coroutineSlotReward);
        }

        // Only the first two list entries are read, and only one if the list has one. An empty
        // list returns before currencyRewardCount is changed or a reveal starts.
        int amount = 2;

        int amountList = listReward.Count;
        if (amountList == 0)
            return;
        else if (amountList == 1)
            amount = 1;


        for (int i = 0; i < amount; i++)
        {
            var gameUnit = listReward[i].Item1;
            {
                switch (gameUnit)
                {
                    case GameUnit.Money:
                        // Counted so that SetupActiveSlotReward skips this entry; the slot text
                        // types out the amount over 1 s.
                        currencyRewardCount++;
                        var groupSlotReward = uiGruopSlotRewards1[0];
                        groupSlotReward.slotItemObject.SetActive(true);
                        // Item2 must be a boxed int for this unboxing cast.
                        int moneyReward = (int)listReward[i].Item2;
                        mySequence.Append(uiGruopSlotRewards1[0].txtAmountItem.DOText(moneyReward.ToString(), 1f));
                        groupSlotReward.iconSlotItemObject.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconMoney;
                        
                        // When the subscription offer exists and is not out of date, this.Delay
                        // with 1f schedules showing premiumOffer and typing the amount plus 30
                        // percent, truncated: 100 becomes 130, and 55 becomes 55 + 16 = 71.
                        if (SubscriptionOfferWrapper.GetSubscriptionOfferInfo("PremiumStatusSubscription") != null
                        		&& !SubscriptionOfferWrapper.GetSubscriptionOfferInfo("PremiumStatusSubscription").IsOutOfDateSubscription()) {
                        	this.Delay(1f, () => {
		                        var moneyPremiumReward = moneyReward + ((int)(moneyReward * 30f / 100f));
		                        premiumOffer.SetActive(true);
		                        mySequence.Append(uiGruopSlotRewards1[0].txtAmountItem.DOText(moneyPremiumReward.ToString(), 1f));
                        	});
                        }
                        break;
                    // Gem always goes to slot 1, even when it is the first list entry.
                    case GameUnit.Gem:
                        currencyRewardCount++;
                        var groupSlotRewardGem = uiGruopSlotRewards1[1];
                        groupSlotRewardGem.slotItemObject.SetActive(true);
                        mySequence.Append(uiGruopSlotRewards1[1].txtAmountItem.DOText(((int)listReward[i].Item2).ToString(), 1f));
                        groupSlotRewardGem.iconSlotItemObject.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconGem;
                        break;
                }
            }
            // Sizes the slot that the switch fills for this unit: slot 1 for Gem, else slot 0.
            uiGruopSlotRewards1[gameUnit == GameUnit.Gem ? 1 : 0].iconSlotItemObject.SetNativeSize();
        }
        // amount is 1 or 2 here, and the buttons revealed belong to uiGruopSlotRewards, not to
        // this panel's slots.
        coroutineSlotReward = StartCoroutine(TimingActiveSlotReward(amount));
    }

    private IEnumerator TimingActiveSlotReward(int amount)
    {
        yield return waitShowSlotReward;
        // For amount 3, buttons of slots 0, 1 and 2 appear at about 0.08, 0.115 and 0.15 s.
        for (int i = 0; i < amount; i++)
        {
            uiGruopSlotRewards[i].btnSelectSlotItem.gameObject.SetActive(true);
            yield return waitShowNextSlotReward;
        }
    }

    public void OpenNextSceneChapter()
    {
        // Restores normal game speed before loading the Menu scene, and sets AutoNextMenu.keyMenu
        // to 1.
        Time.timeScale = 1f;
        Singleton<LoadingManager>.Instance.LoadingSceneWithAnimation("Menu");
        AutoNextMenu.keyMenu = 1;
        MasterAudio.PlaySound("UiSfx_Click");
    }
}
