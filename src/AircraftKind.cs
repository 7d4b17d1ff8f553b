/// <summary>
/// In the order of AircraftInfoInitSheet's idByInteger: the Christmas event's aircraft last (the offer
/// shows icon 24), the starter pack's Hellcat at 5. AircraftHandler indexes by the int value and saves
/// each aircraft under its name.
/// </summary>
public enum AircraftKind
{
    BoeingP26Peashooter,
    GrummanF4FWildcat,
    GrummanF3F,
    AradoAr195,
    ArsenalDelanne10,
    GrummanF6FHellcat,
    GrummanF9FCougar,
    LockheedP38Lightning,
    B17EFlyingFortress,
    NakajimaKi43,
    MartinB10,
    MartinB57Canberra,
    BristolBeaufighter,
    CurtissP36Hawk,
    F86F25Sabre,
    DouglasB18Bolo,
    B25Mitchell,
    P51Mustang,
    P61BlackWidow,
    XP55Ascender,
    P82TwinMustang,
    deHavillandVampire,
    Su34Fullback,
    KF88WhiteTiger,
    BeechcraftModel17Staggerwing
}
