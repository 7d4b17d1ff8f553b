/*
 * Binds the settings panel's music, sound and sensitivity sliders and its control-scheme markers
 * to the values held by SettingHandler. On enable it loads the stored values into the controls and
 * the audio volumes, then listens for slider changes. Each change stores the new value and updates
 * the indicator icons and the volume at once.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using DarkTonic.MasterAudio;

public class SettingManager : MonoBehaviour
{
    /// <summary>
    /// One marker per control scheme index; only the marker of the chosen scheme is active.
    /// </summary>
    public Transform[] controlScheme;

    public Slider music;
    public Transform[] MusicOn;

    public Slider sound;
    public Transform[] SoundOn;

    public Slider sensivity;
    [SerializeField] private Text txtVersion; 

    /// <summary>
    /// Stored values are applied before the listeners are added in this call, so restoring them
    /// here doesn't pass through the ValueChange handlers added below. Those of an earlier enable
    /// are removed first.
    /// </summary>
    void OnEnable()
    {
        music.onValueChanged.RemoveAllListeners();
        sound.onValueChanged.RemoveAllListeners();
        sensivity.onValueChanged.RemoveAllListeners();
        ChangeControlScheme();
        ChangeMusic();
        ChangeSound();
        ChangeSensivity();
        music.onValueChanged.AddListener(a => ValueChangeMusic());
        sound.onValueChanged.AddListener(a => ValueChangeSound());
        sensivity.onValueChanged.AddListener(a => ValueChangeSensivity());

        txtVersion.text = string.Format("Version: {0}", Application.version);
    }
    
    public void Back()
    {
        ZUIManager.Instance.Back();
    }

    public void BlockUIMenuManager(bool isActive)
    {
        Singleton<UIMenuManager>.Instance.BlockScrollMenu(isActive);
    }

    void ChangeControlScheme ()
    {
        // A controlType outside the array's range leaves every marker hidden.
        int currentScheme = Singleton<SettingHandler>.Instance.controlType;
        for (int i=0; i < controlScheme.Length; i++)
        {
            controlScheme[i].gameObject.SetActive(i == currentScheme);
        } 
    }

    public void ButtonConTrolScheme(int index)
    {
        for (int i=0; i < controlScheme.Length; i++)
        {
            controlScheme[i].gameObject.SetActive(i == index);
        }
        // The markers are updated here directly before the choice is stored.
        Singleton<SettingHandler>.Instance.ChangeControlType(index);
    }

    void ChangeMusic()
    {
        music.value = Singleton<SettingHandler>.Instance.music;
        // Indicators 0 to value are on: a value of 3 lights indices 0 to 3, and index 0 stays on
        // even at 0.
        for(int i=0;i<MusicOn.Length;i++)
        {
            MusicOn[i].gameObject.SetActive(i <= music.value);
        } 
        // The volume is the slider value over 10, so 7 gives 0.7.
        PersistentAudioSettings.MusicVolume = music.value/10;
    }

    public void ValueChangeMusic()
    {
        for (int i = 0; i < MusicOn.Length; i++)
        {
            MusicOn[i].gameObject.SetActive(i <= music.value);
        }
        // The stored value is truncated to an int.
        Singleton<SettingHandler>.Instance.ChangeMusic((int)music.value);
        PersistentAudioSettings.MusicVolume = music.value / 10;
    }

    void ChangeSound()
    {
        sound.value = Singleton<SettingHandler>.Instance.sound;
        for(int i=0;i<SoundOn.Length;i++)
        {
            SoundOn[i].gameObject.SetActive(i <= sound.value);
        }
        // The mixer volume uses the same value/10 scale as the music.
        PersistentAudioSettings.MixerVolume = sound.value/10;
    }

    public void ValueChangeSound()
    {
        for(int i=0;i<SoundOn.Length;i++)
        {
            SoundOn[i].gameObject.SetActive(i <= sound.value);
        }
        Singleton<SettingHandler>.Instance.ChangeSound((int)sound.value);
        PersistentAudioSettings.MixerVolume = sound.value/10;
    }

    void ChangeSensivity ()
    {
        sensivity.value = Singleton<SettingHandler>.Instance.sensitive;
    } 

    public void ValueChangeSensivity()
    {
        // Stored truncated, so a slider at 4.8 saves 4.
        Singleton<SettingHandler>.Instance.ChangeSensitive((int)sensivity.value);
    }

    
}
