public partial class PreivewSpreadAttack
{
    /// <summary>
    /// The values the select screens' CheckPreviewAttackKind return: Focus for slow, heavy shots,
    /// anything else for a spread.
    /// </summary>
    public static class PreviewAttackKind
    {
        public const int Focus = 0;
        public const int Spread = 1;
    }
}
