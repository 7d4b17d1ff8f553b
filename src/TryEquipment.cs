/// <summary>
/// What the player is trying out in the "TryEquipment" scene, if anything. The upgrade screen
/// opens on that kind's tab when the player comes back.
/// </summary>
public enum TryEquipment
{
    None,
    TryAircraft,
    TryWingman,
    TryDevice
}
