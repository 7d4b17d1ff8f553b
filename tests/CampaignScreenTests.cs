using System;
using System.Linq;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Screens as a scene or prefab holds them: the arrays the script indexes set, the rest blank.</summary>
static class Screens
{
    public static T Create<T>(Action<T> arrays, bool active = true) where T : Component
    {
        var go = new GameObject(typeof(T).Name, typeof(RectTransform));
        go.SetActive(false);
        T script = go.AddComponent<T>();
        arrays(script);
        Placeholders.Fill(script, 0);
        go.SetActive(active);
        return script;
    }

    public static T[] Blanks<T>(int count, params Type[] more) where T : Component
    {
        return Enumerable.Range(0, count).Select(i => Placeholders.Create(typeof(T).Name + i, new GameObject("Parent" + i).transform, more.Prepend(typeof(T)).Prepend(typeof(RectTransform)).Distinct().ToArray()).GetComponent<T>()).ToArray();
    }

    /// <summary>The second launch reaches the menu, where the screens live.</summary>
    public static void Menu(Func<string> launch)
    {
        launch();
        Assert.Equal("Menu", launch());
    }

    public static GameObject[] Objects(int count)
    {
        return Enumerable.Range(0, count).Select(i => new GameObject("Object" + i)).ToArray();
    }

    /// <summary>A serializable row of a script's array, its references blank.</summary>
    public static T Row<T>(Action<T> arrays = null) where T : new()
    {
        T row = new T();
        arrays?.Invoke(row);
        Placeholders.Fill(row, 1);
        return row;
    }
}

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
        CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Easy, 0);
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
