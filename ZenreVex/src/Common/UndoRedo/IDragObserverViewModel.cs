namespace ZenreVex.Common.UndoRedo
{
    /// <summary>
    /// A view model of the editor that is moved by dragging and keeps an IDragObserver for it.
    /// </summary>
    public interface IDragObserverViewModel
    {
    }
}
