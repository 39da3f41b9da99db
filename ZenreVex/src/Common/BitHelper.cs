namespace ZenreVex.Common
{
    /// <summary>
    /// Bit fields packed into an int: a field is bitsCount bits starting at bit startBit (bit 0 is
    /// the lowest).
    /// </summary>
    public static class BitHelper
    {
        public static int GetBits(this int value, int bitsCount, int startBit)
        {
            return (value >> startBit) & Mask(bitsCount);
        }

        /// <summary>
        /// The value with the field replaced by the low bitsCount bits of fieldValue.
        /// </summary>
        public static int SetBits(int value, int fieldValue, int bitsCount, int startBit)
        {
            int fieldMask = Mask(bitsCount) << startBit;
            return (value & ~fieldMask) | ((fieldValue << startBit) & fieldMask);
        }

        /// <summary>
        /// High above a low field of lowBitsCount bits, e.g. PushBits(5, 3, 3) gives 0b101_011.
        /// </summary>
        public static int PushBits(int high, int low, int lowBitsCount)
        {
            return (high << lowBitsCount) | GetBits(low, lowBitsCount, 0);
        }

        private static int Mask(int bitsCount)
        {
            return bitsCount >= 32 ? -1 : (1 << bitsCount) - 1;
        }
    }
}
