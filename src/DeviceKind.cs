/// <summary>
/// In the order of DeviceInfoInitSheet's idByInteger. DeviceHandler indexes by the int value, and
/// the device upgrade sheets key their rows by the name.
/// </summary>
public enum DeviceKind
{
    Missile,
    Laser,
    B52,
    Shield,
    Emp,
    Snowball,
    Drone,
    Doppelganger,
    Tornado
}
