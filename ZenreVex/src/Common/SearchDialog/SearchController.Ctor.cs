namespace ZenreVex.Common.SearchDialog
{
    public partial class SearchController
    {
        /// <summary>
        /// Searches the given items by the hit policy; with a root folder, also marks the folders
        /// that hold hits. At most maxResultsCount items hit.
        /// </summary>
        public SearchController(ISearchableItemsProvider items, ISearchHitPolicy hitPolicy, ISearchableFolder rootFolder = null, int maxResultsCount = int.MaxValue)
        {
            m_Items = items;
            m_HitPolicy = hitPolicy;
            m_RootFolder = rootFolder;
            m_MaxResultsCount = maxResultsCount;
        }
    }
}
