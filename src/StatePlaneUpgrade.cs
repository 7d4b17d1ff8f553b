/// <summary>
/// What the upgrade screen's action panel shows for the selected item: the rank lock, the craft
/// panel, the event lock, the buy panel, the use button, or nothing when the current slot already
/// holds it.
/// </summary>
public enum StatePlaneUpgrade
{
    Lock,
    Craft,
    Event,
    Sell,
    Bought,
    Selected
}
