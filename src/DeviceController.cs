/*
 * Swaps the device button's sprite whenever the player is switched: Awake subscribes to
 * SpawnPlayer's switch event, and the handler takes a sprite index either from the slot's held
 * device or, in try-equipment scenes, from the module kind being tried.
 */
using MoreMountains.Tools;
using SkyGameKit;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DeviceController : MonoBehaviour
{
    public Image imgButtonDevice;

    public Sprite[] iconDeviceInGames;
    /// <summary>
    /// Captured once in Awake, so the scene-name checks use the scene that was active at that time.
    /// </summary>
    private string activeSceneName;

    private void Awake()
    {
        activeSceneName = SceneManager.GetActiveScene().name;
        SpawnPlayer.Instance.OnSwitchPlayer += OnSwitchPlayer;
    }

    private void OnSwitchPlayer(int slot)
    {
        if (activeSceneName.Contains("Level") || activeSceneName.Contains("Protect") || activeSceneName.Contains("Bombarding"))
        {
            if (SlotHandler.Instance.GetSlot(slot).deviceHolding != null)
            {
                SetIconDevice((int)SlotHandler.Instance.GetSlot(slot).deviceHolding);
            }
        }

        if (activeSceneName.Contains("TryEquipment"))
        {
            if (GameStatistic.Instance.equipmentKind == TryEquipment.TryDevice)
            {
                SetIconDevice(GameStatistic.Instance.kindOfModuleToTry);
            }
        }
    }

    public void SetIconDevice(int kind)
    {
        // kind indexes iconDeviceInGames directly, so it must be below the array's length.
        imgButtonDevice.sprite = iconDeviceInGames[kind];
    }
}
