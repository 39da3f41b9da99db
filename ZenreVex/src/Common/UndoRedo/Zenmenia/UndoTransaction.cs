using System;
using System.Collections.Generic;

namespace ZenreVex.Common.UndoRedo.Zenmenia
{
    /// <summary>
    /// Steps that undo and redo as one: each step of the transaction is reverted, last first.
    /// Created with a manager, it is opened at once and closed by Dispose, so a using block
    /// groups every change made inside it.
    /// </summary>
    public class UndoTransaction : IDisposable
    {
        private readonly List<Action> _steps = new List<Action>();
        private UndoRedoManager _manager;

        public UndoTransaction(string name)
        {
            Name = name;
        }

        public UndoTransaction(UndoRedoManager undoRedoManager, string name) : this(name)
        {
            _manager = undoRedoManager;
            _manager.StartTransaction(this);
        }

        public string Name { get; }

        internal bool HasSteps => _steps.Count > 0;

        internal void Add(Action step)
        {
            _steps.Add(step);
        }

        /// <summary>
        /// Reverts the recorded changes, the last one first.
        /// </summary>
        internal void Revert()
        {
            for (int i = _steps.Count - 1; i >= 0; i--)
                _steps[i]();
        }

        /// <summary>
        /// Closes the transaction it opened on its manager; a second Dispose does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_manager == null)
                return;

            var manager = _manager;
            _manager = null;
            manager.EndTransaction(this);
        }
    }
}
