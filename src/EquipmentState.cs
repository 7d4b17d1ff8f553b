/// <summary>
/// The info-init sheets give the start state as an int (stateByInteger): 0 is the rank lock, 3 is
/// Bought. None and Locking are the two names of that lock; CheckUnlock moves it to Unlocked once
/// the pilot's rank is high enough. Saves keep the numbers, so Unlocked stays 2 and Bought 3.
/// </summary>
public enum EquipmentState
{
    None,
    Locking = None,
    Unlocked = 2,
    Bought
}
