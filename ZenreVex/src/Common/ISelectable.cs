namespace ZenreVex.Common
{
    /// <summary>
    /// An item of an editor (a tab, a page item, a cell) that can be selected.
    /// </summary>
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
}
