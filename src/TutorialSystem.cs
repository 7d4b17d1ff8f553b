/*
 * Drives forced-click tutorials, where each tutorial is an ordered list of steps and each step may
 * open a popup and name the one button the player must press. ActiveTutorial resets the step
 * counter and NextStep applies one step per call, so the target button changes as the player
 * advances. A UniRx watcher shows the highlight and touch blocker whenever a target is set. Update
 * raycasts the UI on each release and, when the target is under the pointer, invokes its click and
 * moves on. Separate timers show hint objects after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MoreMountains.Tools;
using Sirenix.OdinInspector;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class TutorialSystem : Singleton<TutorialSystem>
{
    [Serializable]
    public class UITutorial
    {
        public Popup popup;
        public Button rectTarget;
    }

    [Serializable]
    public class StepTutorial
    {
        public string nameTutorial;
        public UITutorial[] steps;
    }

    public const string TAG_TUTORIAL_1 = "1945_TUTORIAL_1";
    public const string TAG_TUTORIAL_2 = "1945_TUTORIAL_2";
    public const string TAG_TUTORIAL_3 = "1945_TUTORIAL_3";
    public const string TAG_TUTORIAL_4 = "1945_TUTORIAL_4";

    [Header("Watch Tutorial")]
    public bool turnOnTutorial = true;

    public int indexTutorial;
    public int maxStep;
    public int currentStep;
    public bool runningTutorial;

    [Header("Contents - Tutorial Force Click")]
    public RectTransform rectBlockTouch;

    public RectTransform targetTutorial;
    public Popup[] popups;
    public Button targetDynamicButtonOnUI;
    public StepTutorial[] tutorials;

    [Header("Contents - Auto Tutorial Handle Click")]
    public GameObject[] handleClickObjects;

    private string TagDotweenTargetTutorial = "TargetTutorial";

    private bool hit;
    private List<RaycastResult> results = new List<RaycastResult>();

    /// <summary>
    /// ObserveEveryValueChanged polls the field each frame, so any assignment, including one made
    /// through ForceChangeTargetDynamic, toggles the overlay. AddTo ends the subscription together
    /// with this object.
    /// </summary>
    private void Start()
    {
        this.ObserveEveryValueChanged(x => x.targetDynamicButtonOnUI).Subscribe(
                a =>
                {
                    if (a != null)
                    {
                        targetTutorial.gameObject.SetActive(true);
                        rectBlockTouch.gameObject.SetActive(true);
                    }
                    else
                    {
                        targetTutorial.gameObject.SetActive(false);
                        rectBlockTouch.gameObject.SetActive(false);
                    }
                })
            .AddTo(this);
    }

    private void OnApplicationQuit()
    {
        CheckQuitTutorial();
    }

    /// <summary>
    /// Sets every tutorial key that is non-zero, such as the 1 written by CheckTutorial, to -10 on
    /// quit. Keys never written read as 0 and stay untouched.
    /// </summary>
    public void CheckQuitTutorial()
    {
        if (PlayerPrefs.GetInt(TAG_TUTORIAL_1, 0) != 0)
        {
            PlayerPrefs.SetInt(TAG_TUTORIAL_1, -10);
        }

        if (PlayerPrefs.GetInt(TAG_TUTORIAL_2, 0) != 0)
        {
            PlayerPrefs.SetInt(TAG_TUTORIAL_2, -10);
        }

        if (PlayerPrefs.GetInt(TAG_TUTORIAL_3, 0) != 0)
        {
            PlayerPrefs.SetInt(TAG_TUTORIAL_3, -10);
        }

        if (PlayerPrefs.GetInt(TAG_TUTORIAL_4, 0) != 0)
        {
            PlayerPrefs.SetInt(TAG_TUTORIAL_4, -10);
        }
    }

    private void Update()
    {
        if (runningTutorial)
        {
            // The raycast returns every UI graphic under the pointer, so the target counts as
            // pressed when it is anywhere in the results, not only when it is topmost.
            if (Input.GetMouseButtonUp(0) && !hit)
            {
                PointerEventData data = new PointerEventData(EventSystem.current)
                {
                    position = new Vector2(Input.mousePosition.x, Input.mousePosition.y)
                };
                results.Clear();
                EventSystem.current.RaycastAll(data, results);
                if (results.Count > 0)
                {
                    foreach (RaycastResult res in results)
                    {
                        if (targetDynamicButtonOnUI != null)
                        {
                            if (res.gameObject.Equals(targetDynamicButtonOnUI.gameObject))
                            {
                                Hit(res.gameObject);
                            }
                        }
                    }
                }
            }

            // The highlight follows the target each frame, so a button that moves stays marked.
            if (targetDynamicButtonOnUI != null)
            {
                targetTutorial.transform.position = targetDynamicButtonOnUI.transform.position;
            }
        }
    }

    /// <summary>
    /// Invokes the button's listeners directly, then advances the current tutorial.
    /// </summary>
    private void Hit(GameObject gameObject)
    {
        targetDynamicButtonOnUI.onClick.Invoke();
        NextStep(tutorials[indexTutorial]);
    }

    private void OpenPopup(Popup input)
    {
        ZUIManager.Instance.OpenPopup(input);
    }

    [Button]
    void TestTutorial()
    {
        CheckTutorial(indexTutorial);
    }

    /// <summary>
    /// Esc-back stays disabled while the tutorial runs. maxStep comes from the chosen tutorial, and
    /// the first NextStep call applies step 0.
    /// </summary>
    private void ActiveTutorial()
    {
        ZUIManager.Instance.EscIsBack = false;
        maxStep = tutorials[indexTutorial].steps.Length;
        currentStep = 0;
        runningTutorial = true;
        NextStep(tutorials[indexTutorial]);
    }

    /// <summary>
    /// Applies step currentStep, then increments it. The target is cleared first, so a step without
    /// a button leaves none. Once currentStep reaches maxStep, Esc-back returns and running stops;
    /// for example, with 2 steps the calls apply step 0, then step 1, then finish. Tweens with the
    /// tag id restart on every call.
    /// </summary>
    private void NextStep(StepTutorial data)
    {
        if (currentStep < maxStep)
        {
            if (data.steps[currentStep].popup != null)
            {
                OpenPopup(data.steps[currentStep].popup);
            }

            targetDynamicButtonOnUI = null;
            if (data.steps[currentStep].rectTarget != null)
            {
                targetDynamicButtonOnUI = data.steps[currentStep].rectTarget;
            }

            currentStep++;
        }

        else
        {
            ZUIManager.Instance.EscIsBack = true;
            targetDynamicButtonOnUI = null;
            runningTutorial = false;
        }

        DOTween.Restart(TagDotweenTargetTutorial);
    }

    public void BackPopup()
    {
        ZUIManager.Instance.Back();
    }

    /// <summary>
    /// Runs the tutorial without recording it in PlayerPrefs.
    /// </summary>
    public void ForceCheckTutorial(int input)
    {
        indexTutorial = input;

        ActiveTutorial();
    }

    /// <summary>
    /// Inputs 0 to 3 also store 1 under the matching key; any other index just runs.
    /// </summary>
    public void CheckTutorial(int input)
    {
        indexTutorial = input;

        ActiveTutorial();

        switch (input)
        {
            case 0:
                PlayerPrefs.SetInt(TAG_TUTORIAL_1, 1);
                break;
            case 1:
                PlayerPrefs.SetInt(TAG_TUTORIAL_2, 1);
                break;
            case 2:
                PlayerPrefs.SetInt(TAG_TUTORIAL_3, 1);
                break;
            case 3:
                PlayerPrefs.SetInt(TAG_TUTORIAL_4, 1);
                break;
        }
    }

    public void ForceChangeTargetDynamic(Button input)
    {
        targetDynamicButtonOnUI = input;
    }

    /// <summary>
    /// Changes the button a step will target. It takes effect only if that step has not been
    /// applied yet, since NextStep reads rectTarget when it reaches the step.
    /// </summary>
    public void ForceChangeContentTutorial(int indexContent, int indexStep, Button input)
    {
        tutorials[indexContent].steps[indexStep].rectTarget = input;
    }

    public void ForceChangeTimeScale(float input)
    {
        Time.timeScale = input;
    }

    private Coroutine[] coroutineHandleClick = new Coroutine[2];

    /// <summary>
    /// Keeps one pending timer per index, with two slots, so 0 and 1 are the valid indices. Calls
    /// made while a timer is pending are ignored.
    /// </summary>
    public void ActiveCheckHandleClickObject(int index)
    {
        if (coroutineHandleClick[index] == null)
        {
            coroutineHandleClick[index] = StartCoroutine(TimerActiveCheckHandleClickObject(index));
        }
    }

    public void DeactiveHandleClickObject(int index)
    {
        handleClickObjects[index].SetActive(false);
        if (coroutineHandleClick[index] != null)
        {
            StopCoroutine(coroutineHandleClick[index]);
            coroutineHandleClick[index] = null;
        }
    }

    /// <summary>
    /// Shows the hint object after 15 seconds, hides it 3 seconds later and frees the slot so the
    /// timer can be started again.
    /// </summary>
    IEnumerator TimerActiveCheckHandleClickObject(int index)
    {
        yield return new WaitForSeconds(15);
        handleClickObjects[index].SetActive(true);
        yield return new WaitForSeconds(3);
        DeactiveHandleClickObject(index);
    }
}
