namespace ZenreVex.Common.SearchDialog
{
    /// <summary>
    /// Told by a search box when a search starts (text typed into an empty box), when its text
    /// changes during the search, and when it ends (the box is cleared).
    /// </summary>
    public interface ISearchBoxObserver
    {
        void OnSearchStarted();

        void OnSearchedTextChanged(string value);

        void OnSearchCompleted();
    }
}
