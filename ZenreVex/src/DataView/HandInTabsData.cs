namespace ZenreVex.DataView
{
    /// <summary>
    /// One row of a hands tab: the hand and what the player in focus won in it, in money and in
    /// all-in equity.
    /// </summary>
    public class HandInTabsData
    {
        public HandViewProps HandViewProps { get; set; }

        public double NetWon { get; set; }

        public double EvNetWon { get; set; }
    }
}
