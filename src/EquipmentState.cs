/// <summary>
/// The info-init sheets give the start state as an int (stateByInteger): 0 is None, 3 is Bought.
/// CheckUnlock moves None to Unlocked once the pilot's rank is high enough.
/// </summary>
public enum EquipmentState
{
    None,
    Locking,
    Unlocked,
    Bought
}
