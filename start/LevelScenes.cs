using UnityEngine.SceneManagement;

/// <summary>The level scenes that the code loads.</summary>
public static class LevelScenes
{
    public static void Register()
    {
    }
}
