namespace ZenreVex.Hud.Helpers
{
    public class SeatNmbHelper
    {
        /// <summary>
        /// Offsets the seat number by specified number of seats, overflow allowed
        /// </summary>
        public static int Offset(int initialSeatNmb, int tableSize, int offset)
        {
            // Wraps only once. Seat 2, size 6, offset 3 gives 5.
            var ret = initialSeatNmb - offset;
            if (ret > tableSize)
                ret -= tableSize;
            else if (ret <= 0)
                ret += tableSize;

            return ret;
        }
    }
}
