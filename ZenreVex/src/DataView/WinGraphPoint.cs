namespace ZenreVex.DataView
{
    /// <summary>
    /// A point of the win graph as drawn: X and the amounts are fractions of the graph's width and
    /// height, from its top-left corner, so the lines scale with the view.
    /// WinGraphReportViewModel makes them from the hands' running totals. A value type, as the
    /// graph controls take it as WinGraphPoint? (ZenreVex.DataModel.WinGraphPoint is another
    /// thing: a stored cumulative result in money, a class).
    /// </summary>
    public struct WinGraphPoint
    {
        public double X;

        public double AmountWon;

        public double AllinEv;

        public double AmountWonAtSd;

        public double AmountWonWithoutSd;
    }
}
