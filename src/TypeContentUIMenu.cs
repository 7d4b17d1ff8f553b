/// <summary>
/// The pages of the main menu's scroll snap, by index: home is the middle page.
/// </summary>
public enum TypeContentUIMenu
{
    Shop,
    Quest,
    Home,
    Event,
}
