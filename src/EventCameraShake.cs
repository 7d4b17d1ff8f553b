using DG.Tweening;
using MoreMountains.Tools;
using UnityEngine;

/// <summary>
/// Shakes the main camera on spawn. The tween is static, so only one shake runs at a time across
/// all instances.
/// </summary>
public class EventCameraShake : MonoBehaviour
{
    [Header("Properties")] public float duration;
    public float delay;
    public Vector3 strenght;
    public AnimationCurve curve;

    public int vibrato = 10; //indicates how much will the shake vibrate
    public float randomness = 90; //indicates how much randomness will be applied to the shake vibration
    public bool fadeOut = true; //the shake would fade out if set to true

    [Header("Events")] public bool onShakeEnable;
    private static Tween tweenShakeCamera;
    private float cameraZ;

    private void Awake()
    {
        // The camera's z, which the camera returns to after the shake.
        cameraZ = Camera.main.transform.position.z;
    }

    public void OnSpawned()
    {
        // A second call while a shake is running is ignored.
        if (onShakeEnable && tweenShakeCamera == null)
        {
            tweenShakeCamera = Camera.main.DOShakePosition(duration, strenght, vibrato, randomness, fadeOut).SetDelay(delay)
                .SetEase(curve)
                .OnComplete(() =>
                {
                    // Eases back to x = 0, y = 0, so the camera is expected to rest at the origin.
                    Camera.main.transform.DOMove(new Vector3(0, 0, cameraZ), 0.1f);
                    tweenShakeCamera = null;
                })
                .OnKill(() => tweenShakeCamera = null);
            tweenShakeCamera.ForceInit();
        }
    }
}
