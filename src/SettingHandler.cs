using MoreMountains.Tools;

/// <summary>
/// The player's settings: the control scheme, the music and sound levels (0 to 10, a tenth of the
/// volume each) and the control sensitivity. Each is saved under its own key when it changes.
/// </summary>
public class SettingHandler : Singleton<SettingHandler>
{
    const string KEY_CONTROL_TYPE = "SettingControlType";
    const string KEY_MUSIC = "SettingMusic";
    const string KEY_SOUND = "SettingSound";
    const string KEY_SENSITIVE = "SettingSensitive";

    public int controlType;
    public int music;
    public int sound;
    public int sensitive;

    /// <summary>
    /// A first run starts on the first scheme, at full music and sound and middle sensitivity.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        controlType = Load(KEY_CONTROL_TYPE, 0);
        music = Load(KEY_MUSIC, 10);
        sound = Load(KEY_SOUND, 10);
        sensitive = Load(KEY_SENSITIVE, 5);
    }

    int Load(string key, int defaultValue)
    {
        return SaveLoadHandler.Exist(key) ? SaveLoadHandler.Load<int>(key) : defaultValue;
    }

    public void ChangeControlType(int index)
    {
        controlType = index;
        SaveLoadHandler.Save<int>(KEY_CONTROL_TYPE, controlType);
    }

    public void ChangeMusic(int value)
    {
        music = value;
        SaveLoadHandler.Save<int>(KEY_MUSIC, music);
    }

    public void ChangeSound(int value)
    {
        sound = value;
        SaveLoadHandler.Save<int>(KEY_SOUND, sound);
    }

    public void ChangeSensitive(int value)
    {
        sensitive = value;
        SaveLoadHandler.Save<int>(KEY_SENSITIVE, sensitive);
    }
}
