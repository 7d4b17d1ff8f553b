/// <summary>
/// In the order of WingmanInfoInitSheet's idByInteger: the Christmas event's wingman last (the offer
/// shows icon 16), the starter pack's XF5F Skyrocket at 4. WingmanHandler indexes by the int value and
/// saves each wingman under its name.
/// </summary>
public enum WingmanKind
{
    P47Thunderbolt,
    XFY1Pogo,
    FokkerDrI,
    SopwithCamel,
    XF5FSkyrocket,
    SpadXIII,
    NieuportNi17,
    BristolF2B,
    AlbatrosDIII,
    CurtissJN4,
    BoeingP12,
    PolikarpovI16,
    BellP39Airacobra,
    HawkerHurricane,
    SupermarineSpitfire,
    YakovlevYak3,
    RyanST
}
