using System;
using System.Linq;
using ScrollSnapExtension;
using SuperScrollView;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The Menu scene's chapter map and game modes.</summary>
public static partial class MenuScene
{
    /// <summary>The chapter map.</summary>
    static void Chapters(UIChapterManager c)
    {
        c.redDotNotifys = Many<GameObject>(2, c.transform);
        c.itemChapters = new[] { Child<ItemChapterWrap>(c.transform, w =>
        {
            w.chapterManager = c;
            w.uiSelectLevels = Enumerable.Range(0, 10).Select(i => Row<ItemChapterWrap.UISelectLevel>(w.transform, l => l.stars = Many<RectTransform>(3, w.transform))).ToArray();
        }) };
        c.itemChapters[0].uiLineRender.Points = new Vector2[10];
    }

    /// <summary>The campaign's and game modes' popups.</summary>
    static void CampaignObjects(Transform canvas, Menu home)
    {
    }
}
