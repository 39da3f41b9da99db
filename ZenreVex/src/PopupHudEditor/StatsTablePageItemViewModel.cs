/*
 * Moves and resizes a stats table on a popup HUD page, turning a change in width or height into a
 * padding change shared across the table's cells, except postflop diagram cells. CanShift checks
 * that every affected cell's padding would stay positive. Shift records an undo step, then moves
 * the bounds, adjusts cell padding and, when the change includes a size change, grows the bounds.
 */
#region

using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

#endregion

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTablePageItemViewModel : StatPageItemViewModel
    {
        private readonly StatsTableViewModel tableView;
        private readonly UndoRedoManager _undoRedoManager;
        private UndoTransaction _undoTransaction;

        public override bool CanShift(DeltaSize delta)
        {
            // With no size change the table only moves, so any move is allowed.
            if (delta.Width.IsAlmostZero() && delta.Height.IsAlmostZero())
                return true;

            var deltaPadding = GetPadding(delta, tableView.ColumnsCount, tableView.RowsCount);

            return tableView.Cells
                .Where(x => !(x.Content is PostflopDiagramCellContentViewModel))
                .All(x => x.Padding.Shift(deltaPadding).IsPositive());
        }

        public override void Shift(DeltaSize delta)
        {
            // The undo step replays the negated delta, which reverses the move, the padding change
            // and the size change.
            _undoRedoManager.Push(x => x.Shift(delta.GetMultiplied(-1)), this, "");
            Bounds.X += delta.X;
            Bounds.Y += delta.Y;

            if (!delta.Width.IsAlmostZero() || !delta.Height.IsAlmostZero())
            {
                var deltaPadding = GetPadding(delta, tableView.ColumnsCount, tableView.RowsCount);

                tableView.Cells
                    .Where(x => !(x.Content is PostflopDiagramCellContentViewModel))
                    .ForEach(x => x.Padding = x.Padding.Shift(deltaPadding));

                // A NaN width is left as it is; only a set width grows by the delta.
                if (!double.IsNaN(Bounds.Width))
                    Bounds.Width += delta.Width;

                if (!double.IsNaN(Bounds.Height))
                    Bounds.Height += delta.Height;
            }

            Bounds.X = Bounds.X.Rounded(0);
            Bounds.Y = Bounds.Y.Rounded(0);
        }

        private Thickness GetPadding(DeltaSize delta, int columnsCount, int rowsCount)
        {
            var deltaPadding = new Thickness();
            if (!delta.Width.IsAlmostZero())
            {
                // Zero X means the right edge moved, so the right padding takes the extra width;
                // otherwise the left padding does.
                if (delta.X.IsAlmostZero())
                    deltaPadding = deltaPadding.Shift(0, 0, delta.Width, 0);
                else
                    deltaPadding = deltaPadding.Shift(delta.Width, 0, 0, 0);
            }

            if (!delta.Height.IsAlmostZero())
            {
                if (delta.Y.IsAlmostZero())
                    deltaPadding = deltaPadding.Shift(0, 0, 0, delta.Height);
                else
                    deltaPadding = deltaPadding.Shift(0, delta.Height, 0, 0);
            }

            // Splitting by column and row count gives a per-cell share, e.g. +30 width over 3
            // columns gives 10 per cell.
            return deltaPadding.Divide(columnsCount, rowsCount, columnsCount, rowsCount);
        }
    }
}
