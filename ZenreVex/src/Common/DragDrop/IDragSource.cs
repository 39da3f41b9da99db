namespace ZenreVex.Common
{
    /// <summary>
    /// A view model that can be dragged; null cancels the drag.
    /// </summary>
    public interface IDragSource
    {
        object GetDragData();
    }
}
