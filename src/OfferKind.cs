/// <summary>
/// The shop's offers; each name is a row id of ShopOfferInitInfoSheet. The supply packs are cast
/// from their tier, so SupplyPack_1..SupplyPack_3 must keep the values 1..3.
/// </summary>
public enum OfferKind
{
    StarterPack,
    SupplyPack_1,
    SupplyPack_2,
    SupplyPack_3,
    PremiumStatus,
    XmasBells,
    XmasEquipment
}
