using System.Linq;
using UnityEditor.Events;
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
        // The steps that UIMenuManager gives no target are dialogs: the wingman's and the device's
        // first steps, and the second aircraft's once the upgrade screen is closed. (That
        // tutorial's third step targets the second aircraft's row, which the row sets.)
        t.popups = new[] { "PopupTutorialWingman", "PopupTutorialDevice", "PopupTutorialSquad" }.Select(name => Dialog(t, name)).ToArray();
        DialogStep(t.tutorials[0].steps[0], t.popups[0]);
        DialogStep(t.tutorials[1].steps[0], t.popups[1]);
        DialogStep(t.tutorials[2].steps[5], t.popups[2]);
        t.handleClickObjects = Many<GameObject>(2, t.transform);
    }

    /// <summary>A tutorial dialog, hidden, whose button closes it.</summary>
    static Popup Dialog(TutorialSystem t, string name)
    {
        return Hidden<Popup>(name, t.transform, p => UnityEventTools.AddPersistentListener(Child<Button>(p.transform).onClick, t.BackPopup));
    }

    /// <summary>The step opens the dialog and waits for a tap on its button.</summary>
    static void DialogStep(TutorialSystem.UITutorial step, Popup dialog)
    {
        step.popup = dialog;
        step.rectTarget = dialog.GetComponentInChildren<Button>(true);
    }
}
