using ZenreVex.Common.UndoRedo.Interfaces;

namespace ZenreVex.Common.UndoRedo.Sujan
{
    /// <summary>
    /// The undo manager of the list editors on the settings pages (game types, board groups);
    /// it keeps its steps as the editors' manager does.
    /// </summary>
    public class UndoRedoManager : Zenmenia.UndoRedoManager, IUndoRedoManager
    {
    }
}
