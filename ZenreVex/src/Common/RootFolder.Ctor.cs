using System.Collections.Generic;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common
{
    public partial class RootFolder
    {
        /// <summary>
        /// The root of a tree whose changes are undone by its own undo manager. The owner sets
        /// SearchBox and subscribes to SelectedItemChanged before the tree is shown.
        /// </summary>
        public RootFolder(string folderName, ITreeObserver observer) : this(folderName, new UndoRedoManager(), observer)
        {
        }

        private RootFolder(string folderName, UndoRedoManager undoRedoManager, ITreeObserver observer)
            : base(folderName, null, undoRedoManager, observer)
        {
            UndoRedoManager = undoRedoManager;
            Observer = observer;
            _selectedList = new List<ITreeItem>();
            InitCommands();
        }
    }
}
