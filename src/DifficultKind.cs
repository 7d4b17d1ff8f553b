/// <summary>
/// A level's difficulty. The int value is stored and compared: a level's stars are the cleared
/// difficulty + 1, and the reward and energy sheets hold one value per kind in this order.
/// </summary>
public enum DifficultKind
{
    Easy,
    Medium,
    Hard
}
