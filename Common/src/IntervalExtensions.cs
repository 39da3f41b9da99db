namespace Common
{
    public static class IntervalExtensions
    {
        /// <summary>
        /// True when the value lies between the bounds, both included.
        /// </summary>
        public static bool IsInRange(this int value, int left, int right)
        {
            return left <= value && value <= right;
        }
    }
}
