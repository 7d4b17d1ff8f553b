using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The scenes as the Unity player would load them: per scene name, the objects it holds.
/// </summary>
public static class Scenes
{
    /// <summary>The handler scripts that GameMasterController creates, one blank prefab each.</summary>
    static readonly Type[] HandlerScripts = new Type[]
    {
        typeof(GameUnitWrapper), typeof(UserInfoHandler),
        typeof(AircraftHandler), typeof(WingmanHandler), typeof(DeviceHandler), typeof(SlotHandler), typeof(QuestHandler), typeof(Clock),
        typeof(DailyGiftHandler), typeof(FakeLeaderboardHandler), typeof(XmasEventManager),
        typeof(CampainLevelManager), typeof(BoostHandler), typeof(ProtectionLevelManager), typeof(BombardingLevelManager), typeof(GameStatistic),
        typeof(ShopHandler), typeof(IAPController), typeof(IronSourceManager), typeof(SupplyAdsController),
        typeof(SettingHandler), typeof(SocialManager),
    };

    static string DataFile => Path.Combine(AppContext.BaseDirectory, "Data", "SerializableSet.json");

    static void Register()
    {
        SceneManager.Register("LoadingData", BuildLoadingData);
        // The intro's scripts are not in the files: an empty scene.
        SceneManager.Register("Introduce", () => { });
        SceneManager.Register("Menu", MenuScene.Build);
        LevelScenes.Register();
        PreviewScene.Register();
    }

    /// <summary>
    /// A fresh player: every object gone, the sheets' tables emptied, then LoadingData loaded.
    /// </summary>
    public static void Boot()
    {
        PlayerLoop.Reset();
        foreach (Type sheet in typeof(SerializableSet).GetFields().Select(f => f.FieldType.GetElementType()))
            ((System.Collections.IDictionary)sheet.GetMethod("GetDictionary").Invoke(null, null)).Clear();
        Register();
        SceneManager.LoadScene("LoadingData");
    }

    public static SerializableSet LoadAsset()
    {
        SerializableSet set = ScriptableObject.CreateInstance<SerializableSet>();
        JsonUtility.FromJsonOverwrite(File.ReadAllText(DataFile), set);
        return set;
    }

    static void BuildLoadingData()
    {
        GameObject data = new GameObject("SerializeScriptableObject");
        data.SetActive(false);
        SerializeScriptableObject serializer = data.AddComponent<SerializeScriptableObject>();
        Placeholders.Set(serializer, "set", LoadAsset());
        data.SetActive(true);

        // AutoNextSceneLoading listens before the handlers are created, whichever Start runs first.
        GameObject loadingObject = new GameObject("AutoNextSceneLoading");
        loadingObject.SetActive(false);
        AutoNextSceneLoading loading = loadingObject.AddComponent<AutoNextSceneLoading>();
        loading.nameScene = "Menu";

        GameObject master = new GameObject("GameMasterController");
        master.SetActive(false);
        GameMasterController controller = master.AddComponent<GameMasterController>();
        Placeholders.Set(controller, "prefabHandlers", HandlerScripts.Select(t => PlayerLoop.CreatePrefab(t.Name, t)).ToArray());
        master.AddComponent<DonotDestroyOnLoad>();
        Placeholders.Set(loading, "gameMasterController", controller);
        loadingObject.SetActive(true);
        master.SetActive(true);

        Placeholders.Create("EasyMobileInit", null, typeof(EasyMobileInit));
    }

    /// <summary>Runs the frame loop until a scene other than LoadingData is active.</summary>
    public static bool RunToNextScene()
    {
        return PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name != "LoadingData", 2000);
    }
}
