/// <summary>
/// The kind of level played; only the normal campaign levels are counted and saved.
/// </summary>
public enum LevelKind
{
    CampainNormal,
    CampainSpecial
}
