/*
 * Renders one row of the looping leaderboard list from a FakeUserLeaderboardInfo entry held by
 * UIGlobalLeaderboard, and opens that entry's profile on request. Init keeps the owning manager,
 * and SetItemData copies the entry for the row's data index into the widgets. OpenProfiler reuses
 * the stored entry, so it depends on SetItemData having run first.
 */
using Com.TheFallenGames.OSA.Core;
using Com.TheFallenGames.OSA.Util;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemGlobalLeaderboard : ScrollLoopItem
{
    public GameObject objectBGIsUser;
    public TextMeshProUGUI txtSTT;
    public Image iconSTT;
    public Image iconAvatar;
    public Image iconRankPilot;
    public TextMeshProUGUI txtNamePilot;
    public TextMeshProUGUI txtCurrentLeaderboardPilot;
    public TextMeshProUGUI txtOffsetLeaderboard;
    public Image iconLeaderboardUpOrDown;

    /// <summary>
    /// Set in Init by casting the manager with as, so it stays null if the row belongs to another
    /// ScrollLoopManager type.
    /// </summary>
    private UIGlobalLeaderboard uIGlobalLeaderboard;
    const string STRING_SEX_FEMALE = "female";
    /// <summary>
    /// Entry currently shown by this row; replaced whenever the loop view reuses the row for
    /// another index.
    /// </summary>
    private FakeUserLeaderboardInfo fakeUserData;
    
    public override void Init(ScrollLoopManager input)
    {
        base.Init(input);

        this.uIGlobalLeaderboard = input as UIGlobalLeaderboard;
    }

    public override void SetItemData(int itemIndex)
    {
        base.SetItemData(itemIndex);
        // Uses mItemDataIndex from the base class as the index into the manager's datas list.
        fakeUserData = this.uIGlobalLeaderboard.datas[this.mItemDataIndex];
        // Ranks below Fourth get a medal icon indexed rank - 1, so rank 1 uses sprIconSTTs[0];
        // other ranks show the number as text.
        if (fakeUserData.leaderboardRank < (int) FakeLeaderboardHandler.UserRankSTT.Fourth)
        {
            txtSTT.gameObject.SetActive(false);
            iconSTT.gameObject.SetActive(true);
            iconSTT.sprite = this.uIGlobalLeaderboard.sprIconSTTs[fakeUserData.leaderboardRank - 1];
            iconSTT.SetNativeSize();
            // Scaled from native size, so the factor does not compound when the row is reused.
            iconSTT.rectTransform.sizeDelta *= 3f;
        }
        else
        {
            txtSTT.gameObject.SetActive(true);
            iconSTT.gameObject.SetActive(false);
            txtSTT.SetText("{0}", this.fakeUserData.leaderboardRank);
        }

        this.iconAvatar.sprite =
            ResourceChapter.Instance.spriteAvatarPilots[
                fakeUserData.avatarIndex];
        this.iconAvatar.SetNativeSize();

        this.iconRankPilot.sprite =
            ResourceChapter.Instance.sprIconRankUnlockAircraft[
                fakeUserData.pilotRank];
        this.iconRankPilot.SetNativeSize();

        this.txtNamePilot.SetText(fakeUserData.name);
        this.txtCurrentLeaderboardPilot.SetText("{0}", fakeUserData.score);

        if (fakeUserData.isUser)
        {
            this.objectBGIsUser.SetActive(true);
        }
        else
        {
            this.objectBGIsUser.SetActive(false);
        }

        // Up uses the first arrow sprite with green offset text and Down the second with red;
        // Unchanged hides the arrow and clears the text.
        switch (fakeUserData.rankState)
        {
            case RankMovementState.Up:
                iconLeaderboardUpOrDown.sprite = this.uIGlobalLeaderboard.sprIconLeaderboardUpOrDowns[0];
                iconLeaderboardUpOrDown.gameObject.SetActive(true);
                this.txtOffsetLeaderboard.SetText("<color=#82B441>{0}</color>", fakeUserData.offset);
                break;
            case RankMovementState.Down:
                iconLeaderboardUpOrDown.sprite = this.uIGlobalLeaderboard.sprIconLeaderboardUpOrDowns[1];
                iconLeaderboardUpOrDown.gameObject.SetActive(true);
                this.txtOffsetLeaderboard.SetText("<color=#CC461F>{0}</color>", fakeUserData.offset);
                break;
            case RankMovementState.Unchanged:
                iconLeaderboardUpOrDown.gameObject.SetActive(false);
                this.txtOffsetLeaderboard.SetText(string.Empty);
                break;
        }
    }

    /// <summary>
    /// For the user's own row the profile popup shows the player profile; for any other row it
    /// receives this row's fake data before updating.
    /// </summary>
    public void OpenProfiler()
    {
        ZUIManager.Instance.OpenPopup("UI-Profiler");
        var _profiler =
            ZUIManager.Instance.CurActivePopup.GetComponent<UIProfiler>();
        if (fakeUserData.isUser)
        {
            _profiler.isProfilePlayer = true;
            _profiler.UpdateUIProfiler();
        }
        else
        {
            _profiler.isProfilePlayer = false;
            _profiler.fakeUserData = this.fakeUserData;
            _profiler.UpdateUIProfiler();
        }
    }
}
