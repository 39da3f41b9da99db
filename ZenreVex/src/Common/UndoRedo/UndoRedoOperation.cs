using System;

namespace ZenreVex.Common.UndoRedo
{
    /// <summary>
    /// The step that reverts one change of an object of type T; the undo manager runs it on the
    /// object it was pushed with.
    /// </summary>
    public class UndoRedoOperation<T>
    {
        private readonly Action<T> _undoAction;

        public UndoRedoOperation(Action<T> undoAction)
        {
            _undoAction = undoAction ?? throw new ArgumentNullException(nameof(undoAction));
        }

        public void Run(T target)
        {
            _undoAction(target);
        }
    }
}
