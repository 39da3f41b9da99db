using System.Collections.Generic;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Config
{
    public partial class FoldersListViewModel
    {
        public FoldersListViewModel(List<FolderModel> model, UndoRedoManager undoRedoManager)
            : base(model, undoRedoManager)
        {
        }
    }
}
