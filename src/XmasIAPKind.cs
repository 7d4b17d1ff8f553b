/// <summary>
/// The Christmas event's in-app packs; each name is a row ID of ShopXmasEventSheet.
/// </summary>
public enum XmasIAPKind
{
    Bell_1,
    Bell_2,
    Bell_3,
    Aircraft,
    Wingman,
    Device
}
