/*
 * Runs the leaderboard popup: it shows the gem prize amounts, the player's rank and rank movement
 * in two leaderboard kinds, and animates gem rewards. Start fills the prize texts and subscribes
 * to the handler's OnHasReward event before calling ClaimReward, so a reward reported by that
 * claim can reach OnHasReward. OnDestroy removes that subscription. Open refreshes the handler,
 * the countdown and both rank rows. Each reward list runs through a MEC coroutine that plays one
 * amount and gem animation per entry. Each StatisLeaderboardUser row is found by casting a
 * LeaderboardKind to int.
 */
using System;
using System.Collections.Generic;
using MEC;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UILeaderboard : Popup
{
    public Popup popupGlobalLeaderboard;
    public Popup popupLeaderboardRules;
    public TextMeshProUGUI[] txtAmountPrizes;
    public StatisLeaderboardUser[] statisLeaderboardUsers;
    public ClockCountDownToTargetDay countDown;

    /// <summary>
    /// Prize amounts 100, 75 and 50 go to each group of three texts in order (gold, silver,
    /// bronze). They are the handler's gem rewards, which _PoolReward and
    /// UINotifyNews.ShowNotifyLeaderboard show too.
    /// </summary>
    private void Start()
    {
        // add prizes text UI
        int medalIndex = 0;
        for (int i = 0; i < txtAmountPrizes.Length; i++)
        {
            switch (medalIndex)
            {
                case 0:
                    txtAmountPrizes[i].SetText("{0} <sprite=3>", FakeLeaderboardHandler.gem_reward_when_get_gold);
                    break;
                case 1:
                    txtAmountPrizes[i].SetText("{0} <sprite=3>", FakeLeaderboardHandler.gem_reward_when_get_silver);
                    break;
                case 2:
                    txtAmountPrizes[i].SetText("{0} <sprite=3>", FakeLeaderboardHandler.gem_reward_when_get_bronze);
                    break;
            }

            // medalIndex wraps after 2, so text i gets medal i mod 3. With seven texts, the
            // seventh gets gold again.
            if (medalIndex < 2)
                medalIndex++;
            else medalIndex = 0;
        }

        // add callback rewards
        Singleton<FakeLeaderboardHandler>.Instance.OnHasReward += OnHasReward;

        Singleton<FakeLeaderboardHandler>.Instance.ClaimReward();
    }

    private void OnDestroy()
    {
        // Removes the handler added in Start, so the handler's event no longer holds this
        // destroyed component.
        Singleton<FakeLeaderboardHandler>.Instance.OnHasReward -= OnHasReward;
    }

    private void OnHasReward(List<Tuple<LeaderboardKind, LeaderboardMedal>> listReward)
    {
        // The MEC coroutine spreads the reward animations over time instead of playing them all
        // inside the event call.
        Timing.RunCoroutine(_PoolReward(listReward));
    }

    #region Button

    /// <summary>
    /// The int from the button is cast straight to LeaderboardKind, so each button's argument must
    /// equal an enum value. The popup is opened first, so CurActivePopup on the last line is the
    /// global leaderboard. The user's info is merged into the leaderboard before the list is
    /// requested.
    /// </summary>
    public void OnClickGetListLeaderboard(int indexLeaderboardKind)
    {
        ZUIManager.Instance.OpenPopup(popupGlobalLeaderboard);
        LeaderboardKind leaderboardKind = (LeaderboardKind) indexLeaderboardKind;
        Singleton<FakeLeaderboardHandler>.Instance.UpdateRealUserInfoToFakeLeaderboard(leaderboardKind);
        ZUIManager.Instance.CurActivePopup.GetComponent<UIGlobalLeaderboard>().GetListLeaderboard(leaderboardKind);
    }

    public void OnClickPopupLeaderboardRules()
    {
        ZUIManager.Instance.OpenPopup(popupLeaderboardRules);
    }

    public void ClosePopup()
    {
        ZUIManager.Instance.Back();
    }

    #endregion

    public override void Open()
    {
        base.Open();
        // OpenLeaderboard runs before the end date and ranks are read, so they come from the
        // updated handler state.
        Singleton<FakeLeaderboardHandler>.Instance.OpenLeaderboard();
        countDown.SetTargetDate(Singleton<FakeLeaderboardHandler>.Instance.GetEndDate());
        // The kind's int value picks the row, so statisLeaderboardUsers must follow the
        // LeaderboardKind order.
        RefreshUIStatisLeaderboardUser((int) LeaderboardKind.Bombarding,
            Singleton<FakeLeaderboardHandler>.Instance.GetRankOfUserInLeaderboard(LeaderboardKind.Bombarding));
        RefreshUIStatisLeaderboardUser((int) LeaderboardKind.Protect,
            Singleton<FakeLeaderboardHandler>.Instance.GetRankOfUserInLeaderboard(LeaderboardKind.Protect));
    }

    IEnumerator<float> _PoolReward(List<Tuple<LeaderboardKind, LeaderboardMedal>> listReward)
    {
        // A null or empty list yields nothing and the coroutine ends at once.
        if (listReward != null && listReward.Count > 0)
            for (int i = 0; i < listReward.Count; i++)
            {
                switch (listReward[i].Item2)
                {
                    case LeaderboardMedal.Gold:
                        Singleton<AnimationSpawnItemUI>.Instance.PoolItemAmount(
                            string.Format("+{0} <sprite=3>", FakeLeaderboardHandler.gem_reward_when_get_gold),
                            statisLeaderboardUsers[(int) listReward[i].Item1].imgIconTop3.transform.parent.position);
                        break;
                    case LeaderboardMedal.Silver:
                        Singleton<AnimationSpawnItemUI>.Instance.PoolItemAmount(
                            string.Format("+{0} <sprite=3>", FakeLeaderboardHandler.gem_reward_when_get_silver),
                            statisLeaderboardUsers[(int) listReward[i].Item1].imgIconTop3.transform.parent.position);
                        break;
                    case LeaderboardMedal.Bronze:
                        Singleton<AnimationSpawnItemUI>.Instance.PoolItemAmount(
                            string.Format("+{0} <sprite=3>", FakeLeaderboardHandler.gem_reward_when_get_bronze),
                            statisLeaderboardUsers[(int) listReward[i].Item1].imgIconTop3.transform.parent.position);
                        break;
                }

                Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGem,
                    statisLeaderboardUsers[(int) listReward[i].Item1].imgIconTop3.transform.position);
                // Entries are 0.75 s apart, so the third of three rewards starts 1.5 s after the
                // first.
                yield return Timing.WaitForSeconds(0.75f);
            }
    }

    private void RefreshUIStatisLeaderboardUser(int indexUI, Tuple<int, RankMovementState> data)
    {
        // The global leaderboard popup's component is used here only for its sprite arrays.
        var uiGlobalLeaderboard = popupGlobalLeaderboard.GetComponent<UIGlobalLeaderboard>();
        statisLeaderboardUsers[indexUI].txtCurrentRank.SetText("{0}", data.Item1);
        // Data.Item1 is the rank, and rank r uses sprite r - 1. A rank of 2 shows sprIconSTTs[1].
        // Ranks at or above Fourth hide the medal icon.
        if (data.Item1 < (int) FakeLeaderboardHandler.UserRankSTT.Fourth)
        {
            statisLeaderboardUsers[indexUI].imgIconTop3.gameObject.SetActive(true);
            statisLeaderboardUsers[indexUI].imgIconTop3.sprite = uiGlobalLeaderboard.sprIconSTTs[data.Item1 - 1];
        }
        else
        {
            statisLeaderboardUsers[indexUI].imgIconTop3.gameObject.SetActive(false);
        }

        // Up uses sprite 0 and Down uses sprite 1. Unchanged hides the arrow. Any other state
        // leaves the arrow as it was.
        switch (data.Item2)
        {
            case RankMovementState.Up:
                statisLeaderboardUsers[indexUI].imgIconUpOrDownRank.gameObject.SetActive(true);
                statisLeaderboardUsers[indexUI].imgIconUpOrDownRank.sprite =
                    uiGlobalLeaderboard.sprIconLeaderboardUpOrDowns[0];
                break;
            case RankMovementState.Down:
                statisLeaderboardUsers[indexUI].imgIconUpOrDownRank.gameObject.SetActive(true);
                statisLeaderboardUsers[indexUI].imgIconUpOrDownRank.sprite =
                    uiGlobalLeaderboard.sprIconLeaderboardUpOrDowns[1];
                break;
            case RankMovementState.Unchanged:
                statisLeaderboardUsers[indexUI].imgIconUpOrDownRank.gameObject.SetActive(false);
                break;
        }
    }

    #region STRUCT

    /// <summary>
    /// Serializable lets each row's widgets be assigned in the Unity inspector.
    /// </summary>
    [Serializable]
    public class StatisLeaderboardUser
    {
        public Image imgIconTop3;
        public TextMeshProUGUI txtCurrentRank;
        public Image imgIconUpOrDownRank;
    }

    #endregion
}
