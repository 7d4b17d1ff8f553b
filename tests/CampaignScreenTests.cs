using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CampaignScreenTests : Game
{
    [Fact]
    public void ChapterScreenShowsTheLevelsAndTappingTheCurrentOneOpensItAndTheModeSelect()
    {
        Screens.Menu(Launch);
        Screens.Create<Popup>(p => { }, false).name = "UIRoot_SelectModeGameManager";
        ItemChapterWrap wrap = null;
        UIChapterManager chapters = Screens.Create<UIChapterManager>(c =>
        {
            c.redDotNotifys = Screens.Objects(2);
            c.itemChapters = new[] { wrap = Screens.Create<ItemChapterWrap>(w =>
            {
                w.chapterManager = c;
                w.uiSelectLevels = Enumerable.Range(0, 10).Select(i => Screens.Row<ItemChapterWrap.UISelectLevel>(l => l.stars = Screens.Blanks<RectTransform>(3))).ToArray();
            }) };
        });
        wrap.uiLineRender.Points = new Vector2[10];
        PlayerLoop.Frame();

        Assert.Equal("Pacific Storm", chapters.txtNameChapter.text);
        Assert.Equal("1", wrap.uiSelectLevels[0].textNumberLevel.text);
        Assert.True(wrap.uiSelectLevels[0].iconLevelRunning.gameObject.activeSelf);
        Assert.Equal(ResourceChapter.Instance.sprLockLevel, wrap.uiSelectLevels[1].iconLevelNormal.sprite);
        Assert.True(chapters.redDotNotifys[0].activeSelf);

        wrap.uiSelectLevels[0].btnSelectLevel.onClick.Invoke();
        Assert.Equal(0, GameStatistic.Instance.currentlevel);
        Assert.Equal("UIRoot_SelectModeGameManager", ZUIManager.Instance.CurActivePopup.name);
    }

    [Fact]
    public void BombardingModeShowsItsTurnsAndPlaySpendsOneAndLoadsTheMode()
    {
        Screens.Menu(Launch);
        SceneManager.Register("Bombarding", () => { });
        Placeholders.Create("LoadingManager", null, typeof(LoadingManager));
        int rows = BombardingLevelManager.Instance.SetDifficult(0).numberOfBase.Length;
        UIModeGame mode = Screens.Create<UIModeGame>(m =>
        {
            m.sprArtWorks = new Sprite[4];
            m.toggleDifficultys = Screens.Blanks<Toggle>(3);
            m.iconRankDifficultys = Screens.Blanks<Image>(3);
            m.itemRewardGameModes = Enumerable.Range(0, rows).Select(i => Screens.Row<UIModeGame.ItemReward>(r => r.imgIcon = Screens.Blanks<Image>(1, typeof(Button))[0])).ToArray();
        });

        mode.SetupUIGameMode(UIModeGame.GameModeKind.Bombarding);
        int turns = BombardingLevelManager.Instance.GetTurnRemain();
        Assert.Equal($"play {turns}/5", mode.txtCountTurnPlayGame.text);
        Assert.Equal("Building Destroyed", mode.txtDescriptionReward.text);
        var data = BombardingLevelManager.Instance.SetDifficult(0);
        Assert.Equal(data.reward[0].amount.ToString(), mode.itemRewardGameModes[0].txtAmount.text);

        mode.btnPlayGame.onClick.Invoke();
        PlayerLoop.Run(0.1f);
        Assert.Equal(turns - 1, BombardingLevelManager.Instance.GetTurnRemain());
        Assert.Equal("Bombarding", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ResultsScreenOfAWinCountsUpTheScoreAndShowsTheLevelsMoney()
    {
        Screens.Menu(Launch);
        Win(0, DifficultKind.Easy);
        GameObject victory = new GameObject("Victory");
        Placeholders.Create("Skeleton", victory.transform, typeof(SkeletonAnimation));
        EndGame.win = true;
        EndGame.score = 120;
        EndGame end = Screens.Create<EndGame>(e =>
        {
            e.uiVictoryAnim = victory;
            e.uiGruopSlotRewards = Enumerable.Range(0, 8).Select(i => Screens.Row<EndGame.UIGroupSlotReward>()).ToArray();
            e.uiGruopSlotRewards1 = Enumerable.Range(0, 2).Select(i => Screens.Row<EndGame.UIGroupSlotReward1>()).ToArray();
        });

        PlayerLoop.Frame();
        PlayerLoop.Run(4f);
        Assert.Equal("120", end.txtScore.text);
        Assert.True(end.uiGruopSlotRewards1[0].slotItemObject.activeSelf);
        Assert.Equal(CampainLevelManager.Instance.rewardToShow.money.ToString(), end.uiGruopSlotRewards1[0].txtAmountItem.text);
    }
}
