namespace ZenreVex.DataView
{
    /// <summary>
    /// A point of the win graph as drawn: X and the amounts are fractions of the graph's width and
    /// height, from its top-left corner, so the lines scale with the view.
    /// (ZenreVex.DataModel.WinGraphPoint is the cumulative result these are made from.)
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
