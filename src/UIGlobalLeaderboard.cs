/*
 * Holds the entries and sprites that leaderboard rows read, and picks which list to show.
 * GetListLeaderboard points datas at the matching FakeLeaderboardHandler list and builds the loop
 * view on its first call; later calls refresh the visible rows and move back to the top.
 */
using System.Collections.Generic;
using Com.TheFallenGames.OSA.Core;
using Com.TheFallenGames.OSA.CustomParams;
using Com.TheFallenGames.OSA.DataHelpers;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

public class UIGlobalLeaderboard : ScrollLoopManager
{
    [Header("Resourses")] public Sprite[] sprIconSTTs;
    public Sprite[] sprIconLeaderboardUpOrDowns;
    public Sprite[] sprIconSexs;

    /// <summary>
    /// Row data that ItemGlobalLeaderboard reads through its data index.
    /// </summary>
    [HideInInspector] public List<FakeUserLeaderboardInfo> datas;
    private bool isInitLoopVew;

    public void GetListLeaderboard(LeaderboardKind leaderboardKind)
    {
        
        switch (leaderboardKind)
        {
            case LeaderboardKind.PvP:
                break;
            case LeaderboardKind.Bombarding:
                datas = Singleton<FakeLeaderboardHandler>.Instance.ListBombardingLeaderboard;
                break;
            case LeaderboardKind.Protect:
                datas = Singleton<FakeLeaderboardHandler>.Instance.ListProtectLeaderboard;
                break;
        }

        if (!isInitLoopVew)
        {
            isInitLoopVew = true;
            SetupScrollLoopView();
        }
        else
        {
            mLoopListView.RefreshAllShownItem();
            mLoopListView.MovePanelToItemIndex(0, 0);
        }
    }
}
