namespace ZenreVex.Common.SearchDialog
{
    public partial class SearchBoxViewModel
    {
        public SearchBoxViewModel(ISearchBoxObserver observer)
        {
            m_Observer = observer;
        }
    }
}
