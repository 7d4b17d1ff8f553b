using System;
using System.Linq;
using ScrollSnapExtension;
using SuperScrollView;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>The Menu scene's chapter map and game modes.</summary>
public static partial class MenuScene
{
    /// <summary>
    /// The chapter map: three chapter wraps under the snap's content, one page wide each, so that
    /// the shown one sits at x = 1620 as ItemChapterWrap expects; each snap hands each its chapter.
    /// </summary>
    static void Chapters(UIChapterManager c)
    {
        // The game-mode red dots start hidden: CheckRedDotNotifyModeGame only shows them.
        c.redDotNotifys = Many<GameObject>(2, c.transform);
        foreach (GameObject dot in c.redDotNotifys) dot.SetActive(false);
        // Bombarding and protection.
        c.btnNavGameModes = Many<Button>(2, c.transform);
        c.maxCountChapter = ChapterInitSheet.GetDictionary().Count;
        c.scrollWrap = Child<ScrollSnapWrap>(c.transform, s =>
        {
            s.countElementChilds = 3;
            s.content = Page("Content", s.transform);
        });
        c.itemChapters = Enumerable.Range(0, 3).Select(i => Child<ItemChapterWrap>(c.scrollWrap.content, w =>
        {
            ((RectTransform)w.transform).sizeDelta = new Vector2(1620, 0);
            w.chapterManager = c;
            w.uiSelectLevels = Enumerable.Range(0, 10).Select(l => Row<ItemChapterWrap.UISelectLevel>(w.transform, r => r.stars = Many<RectTransform>(3, w.transform))).ToArray();
            w.uiLineRender = Child<UILineRenderer>(w.transform, l => l.Points = new Vector2[10]);
        })).ToArray();
        UnityEventTools.AddPersistentListener(c.scrollWrap.onSnap, c.ResetDetailChapter);
        // The nav group's shop button opens the shop popup.
        c.groupButtonNavUIChapterManager = Page("GroupButtonNav", c.transform);
        UnityEventTools.AddPersistentListener(Child<Button>(c.groupButtonNavUIChapterManager, b => b.name = "btnOpenShop").onClick, c.OpenPanelShop);
    }

    /// <summary>The level popup, the energy shop and the game modes' popup.</summary>
    static void CampaignObjects(Transform canvas, Menu home)
    {
        Hidden<Popup>("UIRoot_SelectModeGameManager", canvas, p =>
        {
            UISelectModeGameManager level = p.gameObject.AddComponent<UISelectModeGameManager>();
            level.toggleDifficultys = DifficultyToggles(p.transform);
            level.btnBoosts = Many<Button>(Enum.GetNames(typeof(BoosterKind)).Length, p.transform);
            // As many rows as a level pays rewards at most.
            level.itemRewards = Enumerable.Range(0, 8).Select(i => Row<UISelectModeGameManager.ItemReward>(p.transform, r => { })).ToArray();
        });
        // The energy shop's script is not in the files: the popup alone.
        Hidden<Popup>("UI-ShopEnergy", canvas);
        Hidden<Popup>("UI-GameMode", canvas, p =>
        {
            UIModeGame mode = Child<UIModeGame>(p.transform, m =>
            {
                // Bombarding, protection, special and stealth.
                m.sprArtWorks = Sprites(4);
                m.toggleDifficultys = DifficultyToggles(m.transform);
                foreach (Toggle toggle in m.toggleDifficultys) UnityEventTools.AddPersistentListener(toggle.onValueChanged, m.OnSelectedDifficulty);
                // The page's arrows scroll it to its start and to its end.
                for (int i = 0; i < 2; i++) UnityEventTools.AddIntPersistentListener(Child<Button>(m.transform).onClick, m.ScrollUIGameMode, i);
                m.iconRankDifficultys = Many<Image>(3, m.transform);
                m.itemRewardGameModes = Enumerable.Range(0, 3).Select(i => Row<UIModeGame.ItemReward>(m.transform, r => r.imgIcon = IconButton(m.transform))).ToArray();
                Button close = Child<Button>(m.transform);
                close.name = "btnClose";
                UnityEventTools.AddPersistentListener(close.onClick, m.CloseModeGame);
                UnityEventTools.AddPersistentListener(close.onClick, m.ClosePoupup);
            });
            mode.name = "Panel";
        });
    }
}
