namespace SkyGameKit
{
    public static class Fu
    {
        /// <summary>
        /// True when the first value is one of the values after it: TH(4, 0, 1, 4) is true,
        /// TH(3, 0, 1, 4) is false.
        /// </summary>
        public static bool TH(params int[] values)
        {
            for (int i = 1; i < values.Length; i++)
            {
                if (values[i] == values[0])
                {
                    return true;
                }
            }

            return false;
        }
    }
}
