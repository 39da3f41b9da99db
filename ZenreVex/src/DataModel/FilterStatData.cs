namespace ZenreVex.DataModel
{
    /// <summary>
    /// A player's stat of one filter in one game type, as found in his statistics data.
    /// </summary>
    public class FilterStatData
    {
        public int FilterId;

        public int GameTypeOptionId;

        public StatData StatData;
    }
}
