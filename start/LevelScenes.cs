using System;
using System.Linq;
using System.Reflection;
using SkyGameKit;
using Spine.Unity;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The level scenes that the code loads: the campaign level (UISelectModeGameManager), the game
/// modes (UIModeGame) and the equipment try (GameStatistic.TryEquipment). Each holds SpawnPlayer,
/// the camera with DeviceController and EventCameraShake, LoadingManager, the gameplay's stand-in
/// (LevelGameplay) and, but for the try, EndGame, hidden until the level ends.
/// </summary>
public static class LevelScenes
{
    /// <summary>The campaign level's scene; its name holds "Level", as DeviceController checks.</summary>
    public const string Campaign = "Level";

    public static void Register()
    {
        foreach (string scene in new[] { Campaign, "Protect", "Bombarding", "ModeSpecial", "ModeStealth", "TryEquipment" })
            SceneManager.Register(scene, () => Build(scene != "TryEquipment"));
    }

    /// <summary>
    /// The level ends, won or lost, with the gold collected; in protection the HP kept, in
    /// bombarding the score.
    /// </summary>
    public static void End(bool won, int gold, int hpKept = 0, int score = 0)
    {
        UnityEngine.Object.FindObjectOfType<LevelGameplay>().End(won, gold, hpKept, score);
    }

    static void Build(bool results)
    {
        Placeholders.Create("SpawnPlayer", null, typeof(SpawnPlayer));
        GameObject camera = new GameObject("Main Camera");
        camera.SetActive(false);
        camera.transform.position = camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        DeviceController device = camera.AddComponent<DeviceController>();
        device.iconDeviceInGames = Enum.GetNames(typeof(DeviceKind)).Select(d => new Sprite()).ToArray();
        Placeholders.Fill(device, 0);
        Placeholders.Fill(camera.AddComponent<EventCameraShake>(), 0);
        camera.SetActive(true);
        Placeholders.Create("LoadingManager", null, typeof(LoadingManager));

        GameObject gameplay = new GameObject("Gameplay");
        gameplay.SetActive(false);
        LevelGameplay level = gameplay.AddComponent<LevelGameplay>();
        if (results) level.endGame = BuildEndGame();
        gameplay.SetActive(true);
    }

    /// <summary>The results screen: the victory and defeat animations, 2 and 8 reward slots, the button back.</summary>
    static EndGame BuildEndGame()
    {
        Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        GameObject go = new GameObject("EndGame", typeof(RectTransform));
        go.SetActive(false);
        go.transform.SetParent(canvas, false);
        EndGame end = go.AddComponent<EndGame>();
        end.uiVictoryAnim = Animation("UIVictoryAnim");
        end.uiDefeatAnim = Animation("UIDefeatAnim");
        end.uiGruopSlotRewards = Enumerable.Range(0, 8).Select(i => Slot<EndGame.UIGroupSlotReward>(go.transform)).ToArray();
        end.uiGruopSlotRewards1 = Enumerable.Range(0, 2).Select(i => Slot<EndGame.UIGroupSlotReward1>(go.transform)).ToArray();
        Placeholders.Fill(end, 0);
        Button next = (Button)Placeholders.Child(go.transform, typeof(Button), 1);
        next.name = "btnNextChapter";
        UnityEventTools.AddPersistentListener(next.onClick, end.OpenNextSceneChapter);
        return end;
    }

    /// <summary>A result's animation, a prefab with its SkeletonAnimation on a child.</summary>
    static GameObject Animation(string name)
    {
        GameObject prefab = PlayerLoop.CreatePrefab(name, typeof(RectTransform));
        Placeholders.Create("Skeleton", prefab.transform, typeof(SkeletonAnimation));
        return prefab;
    }

    /// <summary>A reward slot, its objects under its slotItemObject, so that they hide with it.</summary>
    static T Slot<T>(Transform parent) where T : new()
    {
        T row = new T();
        Transform holder = Placeholders.Create(typeof(T).Name, parent).transform;
        foreach (FieldInfo f in typeof(T).GetFields())
            f.SetValue(row, f.Name == "slotItemObject" ? holder.gameObject : f.FieldType == typeof(GameObject) ? Placeholders.Create(f.Name, holder) : (object)Placeholders.Child(holder, f.FieldType, 1));
        return row;
    }
}
