/// <summary>
/// In the order of WingmanInfoInitSheet's idByInteger. WingmanHandler indexes by the int value and
/// saves each wingman under its name.
/// </summary>
public enum WingmanKind
{
    P47Thunderbolt,
    RyanST,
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
    XFY1Pogo
}
