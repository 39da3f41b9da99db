namespace ZenreVex.Common.SearchDialog
{
    /// <summary>
    /// An item a search goes through: its text, and the result of the last search.
    /// </summary>
    public interface ISearchableItem
    {
        string SearchableText { get; }

        bool HitsSearchCriteria { get; set; }

        /// <summary>
        /// The hit priority of the last search; int.MaxValue for no hit.
        /// </summary>
        int SearchPriority { get; set; }
    }
}
