/// <summary>
/// How an unlocked item is obtained, parsed by name from the info-init sheets' buildState.
/// </summary>
public enum EquipmentBuildState
{
    Build,
    Buy,
    Gold,
    Craft
}
