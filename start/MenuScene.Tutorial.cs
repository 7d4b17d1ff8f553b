using System;
using System.Linq;
using ScrollSnapExtension;
using SuperScrollView;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The Menu scene's tutorial.</summary>
public static partial class MenuScene
{
    /// <summary>The tutorial's prefab.</summary>
    static void Tutorial(TutorialSystem t)
    {
        // Steps a tutorial: the wingman and the device ones, the second aircraft, the shop.
        t.tutorials = new[] { 8, 8, 7, 1 }.Select(n => new TutorialSystem.StepTutorial
        {
            steps = Enumerable.Range(0, n).Select(i => new TutorialSystem.UITutorial()).ToArray()
        }).ToArray();
        t.handleClickObjects = Many<GameObject>(2, t.transform);
    }
}
