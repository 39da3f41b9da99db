using System;

namespace ZenreVex.Common.UndoRedo.Interfaces
{
    /// <summary>
    /// Records the changes of an editor as undo steps. A step is the action that reverts one
    /// change; it reverts it by calling the editor's own method, which records the opposite step,
    /// and that step becomes the redo (or, when redoing, the undo) entry.
    /// </summary>
    public interface IUndoRedoManager
    {
        bool HasUndoOperations { get; }

        bool HasRedoOperations { get; }

        /// <summary>
        /// True while an undo or redo runs, so the steps it records go to the opposite stack.
        /// </summary>
        bool IsLockedForNestedOperationInProgress { get; }

        void Undo();

        void Redo();

        /// <summary>
        /// Records the step that reverts a change just made to target.
        /// </summary>
        void Push<T>(Action<T> undoAction, T target, string name);
    }
}
