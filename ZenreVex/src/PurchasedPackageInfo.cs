namespace ZenreVex.License
{
    /// <summary>
    /// A pack the user owns, as listed to him: its name and, unless bought for good, the days of
    /// its subscription left.
    /// </summary>
    public class PurchasedPackageInfo
    {
        public string Name;

        public bool IsLifetime;

        public int DaysLeft;
    }
}
