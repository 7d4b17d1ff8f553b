using System;
using System.IO;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test plays on a fresh player with its own saved-data folder; the start's scene code boots it.
/// </summary>
public abstract class Game : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));

    protected static GameUnitWrapper Units => GameUnitWrapper.Instance;

    protected Game()
    {
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
    }

    /// <summary>A launch of the game: LoadingData until the next scene is active.</summary>
    protected static string Launch()
    {
        Scenes.Boot();
        Assert.True(Scenes.RunToNextScene());
        PlayerLoop.Frame();
        Assert.Empty(PlayerLoop.Exceptions);
        return SceneManager.GetActiveScene().name;
    }

    /// <summary>A later launch reaches the menu, which builds its panels over about a second.</summary>
    protected static void LaunchMenu()
    {
        Assert.Equal("Menu", Launch());
        PlayerLoop.Run(2f);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    /// <summary>A campaign level won, as the level's end reports it.</summary>
    protected static void Win(int level, DifficultKind difficult)
    {
        CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, difficult, level);
    }

    /// <summary>Changes a saved value (a date moved back, as if time had passed) and saves it again.</summary>
    protected static void Rewrite<T>(string key, Action<T> change)
    {
        T value = SaveLoadHandler.Load<T>(key);
        change(value);
        SaveLoadHandler.Save(key, value);
    }

    /// <summary>The player ends; a video, a sign-in or a device date that a test set ends with it.</summary>
    public void Dispose()
    {
        PlayerLoop.Reset();
        IronSource.Agent.SetRewardedVideoAvailableForTest(false);
        FB.IsLoggedIn = false;
        DateTime1945.DeviceClockOffset = TimeSpan.Zero;
        Directory.Delete(dataPath, true);
    }
}
