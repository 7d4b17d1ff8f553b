using BayatGames.SaveGamePro;

/// <summary>
/// Saves and loads the game's data by key through SaveGamePro.
/// </summary>
public static class SaveLoadHandler
{
    public static void Save<T>(string key, T value)
    {
        SaveGame.Save<T>(key, value);
    }

    public static T Load<T>(string key)
    {
        return SaveGame.Load<T>(key);
    }

    public static bool Exist(string key)
    {
        return SaveGame.Exists(key);
    }
}
