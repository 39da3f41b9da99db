namespace ZenreVex.Common.UndoRedo
{
    /// <summary>
    /// Follows one drag of an editor item from its start through each move to its end.
    /// </summary>
    public interface IDragObserver
    {
        void OnDragStarted();

        void OnDragDelta();

        void OnDragCompleted();
    }
}
