/*
 * Builds a page item that holds a stats table. It hands the item, table, undo manager and parent
 * to the base, and also keeps the table and the undo manager in its own fields.
 */
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTablePageItemViewModel
    {
        public StatsTablePageItemViewModel(StatPageItem item, StatsTableViewModel table, UndoRedoManager undoRedoManager, object parent)
            : base(item, table, undoRedoManager, parent)
        {
            tableView = table;
            _undoRedoManager = undoRedoManager;
        }
    }
}
