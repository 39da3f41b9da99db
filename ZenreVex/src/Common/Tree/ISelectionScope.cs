namespace ZenreVex.Common
{
    /// <summary>
    /// Keeps the selection of a group of items: a click on one of them is passed here with the
    /// keys and button that were down.
    /// </summary>
    public interface ISelectionScope
    {
        void OnSelectionInitiated(SelectionInitiatedArgs e);
    }
}
