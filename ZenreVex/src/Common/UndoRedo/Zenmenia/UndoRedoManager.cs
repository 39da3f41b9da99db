using System;
using System.Collections.Generic;
using ZenreVex.Common.UndoRedo.Interfaces;

namespace ZenreVex.Common.UndoRedo.Zenmenia
{
    /// <summary>
    /// Undo and redo stacks of one editor. Each entry is a transaction: one pushed step, or all
    /// steps pushed while a transaction was open. Undoing an entry runs its steps; the steps they
    /// push in turn form the redo entry (and redoing forms the undo entry again). A new change
    /// clears the redo stack.
    /// </summary>
    public class UndoRedoManager : IUndoRedoManager
    {
        private readonly Stack<UndoTransaction> _undoStack = new Stack<UndoTransaction>();
        private readonly Stack<UndoTransaction> _redoStack = new Stack<UndoTransaction>();

        private UndoTransaction _openTransaction;
        private int _openTransactionDepth;

        /// <summary>
        /// Collects the steps pushed while an undo or redo runs.
        /// </summary>
        private UndoTransaction _nestedSteps;

        public bool HasUndoOperations => _undoStack.Count > 0;

        public bool HasRedoOperations => _redoStack.Count > 0;

        public bool IsLockedForNestedOperationInProgress => _nestedSteps != null;

        public void Push<T>(Action<T> undoAction, T target, string name)
        {
            Push(new UndoRedoOperation<T>(undoAction), target, name);
        }

        public void Push<T>(UndoRedoOperation<T> operation, T target, string name)
        {
            Record(() => operation.Run(target), name);
        }

        /// <summary>
        /// Opens a transaction; transactions opened inside it (and inside an undo or redo) only
        /// nest, so the outermost one holds all steps.
        /// </summary>
        public void StartTransaction(UndoTransaction transaction)
        {
            if (IsLockedForNestedOperationInProgress)
                return;

            if (_openTransactionDepth++ == 0)
                _openTransaction = transaction;
        }

        /// <summary>
        /// Closes a transaction; closing the outermost one stores it as one undo entry when it
        /// recorded anything.
        /// </summary>
        public void EndTransaction(UndoTransaction transaction)
        {
            if (IsLockedForNestedOperationInProgress || _openTransactionDepth == 0)
                return;

            if (--_openTransactionDepth > 0)
                return;

            var closed = _openTransaction;
            _openTransaction = null;
            if (closed.HasSteps)
                StoreNewChange(closed);
        }

        public void Undo()
        {
            if (!HasUndoOperations)
                return;

            var inverse = Run(_undoStack.Pop());
            if (inverse.HasSteps)
                _redoStack.Push(inverse);
        }

        public void Redo()
        {
            if (!HasRedoOperations)
                return;

            var inverse = Run(_redoStack.Pop());
            if (inverse.HasSteps)
                _undoStack.Push(inverse);
        }

        private UndoTransaction Run(UndoTransaction entry)
        {
            _nestedSteps = new UndoTransaction(entry.Name);
            try
            {
                entry.Revert();
                return _nestedSteps;
            }
            finally
            {
                _nestedSteps = null;
            }
        }

        private void Record(Action step, string name)
        {
            if (_nestedSteps != null)
            {
                _nestedSteps.Add(step);
                return;
            }

            if (_openTransaction != null)
            {
                _openTransaction.Add(step);
                return;
            }

            var single = new UndoTransaction(name);
            single.Add(step);
            StoreNewChange(single);
        }

        private void StoreNewChange(UndoTransaction entry)
        {
            _undoStack.Push(entry);
            _redoStack.Clear();
        }
    }
}
