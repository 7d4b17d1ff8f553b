namespace SkyGameKit
{
    public static class IntExtension
    {
        /// <summary>
        /// True when value lies between min and max, both included: 1.IsIntIn(0, 1) is true,
        /// 2.IsIntIn(0, 1) is false.
        /// </summary>
        public static bool IsIntIn(this int value, int min, int max)
        {
            return value >= min && value <= max;
        }
    }
}
