/// <summary>
/// The namespace the sheet readers import; the sheets themselves are global classes.
/// </summary>
namespace DataSheet.GameData
{
}
