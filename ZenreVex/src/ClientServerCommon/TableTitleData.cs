namespace ClientServerCommon
{
    /// <summary>
    /// What a poker table window's title tells: the table's name and its game. Amounts are those
    /// the title's parser reads; a parser leaves what its room's titles don't tell at the default.
    /// </summary>
    public class TableTitleData
    {
        public string TableTitle { get; set; }
        public string TableName { get; set; }

        public bool IsTourney { get; set; }
        public bool IsZoom { get; set; }
        public bool IsCap { get; set; }
        public bool IsHoldem { get; set; }
        public bool IsOmaha { get; set; }
        public bool IsLimit { get; set; }
        public bool IsPotLimit { get; set; }

        /// <summary>The big blind in cents, for cash tables.</summary>
        public int BBAmount { get; set; }

        /// <summary>The tournament buy-in as the parser reads it; null when the title shows none.</summary>
        public double? BuyinInCents { get; set; }
    }
}
