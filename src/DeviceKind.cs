/// <summary>
/// In the order of DeviceInfoInitSheet's idByInteger: the Christmas event's device last (the offer
/// shows icon 8), the starter pack's B52 at 2. DeviceHandler indexes by the int value, and the device
/// upgrade sheets key their rows by the name.
/// </summary>
public enum DeviceKind
{
    Missile,
    Laser,
    B52,
    Shield,
    Emp,
    Tornado,
    Drone,
    Doppelganger,
    Snowball
}
