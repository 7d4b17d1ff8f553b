using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test plays on a fresh player with its own saved-data folder; the start's scene code boots it.
/// </summary>
public abstract class Game : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));

    protected Game()
    {
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
    }

    /// <summary>A launch of the game: LoadingData until the next scene is active.</summary>
    protected string Launch()
    {
        Scenes.Boot();
        Assert.True(Scenes.RunToNextScene());
        PlayerLoop.Frame();
        Assert.Empty(PlayerLoop.Exceptions);
        return SceneManager.GetActiveScene().name;
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        Directory.Delete(dataPath, true);
    }
}
