/*
 * Drag payload that carries a postflop diagram, its size in columns and rows, and the grid cell it
 * would be dropped into, serializable through protobuf and .NET serialization. While dragging,
 * OnDragOver finds the stats table cell under the target element and records that cell's row and
 * column as the drop position.
 */
namespace ZenreVex.PopupHudEditor
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using Common;
    using global::Common;
    using ZenreVex.Model;
    using ProtoBuf;

    [ProtoContract]
    [Serializable]
    public class PostflopDiagramDragInfo : IDependsOnDropTarget
    {
        /// <summary>
        /// Protobuf tags identify fields in serialized data, so renumbering breaks reading existing
        /// payloads.
        /// </summary>
        [ProtoMember(1)]
        public PostflopDiagramCellContent Diagram;

        [ProtoMember(2)]
        public int Columns;

        [ProtoMember(3)]
        public int Rows;

        [ProtoMember(4)]
        public int DropColumn;

        [ProtoMember(5)]
        public int DropRow;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // For example, a 3 by 4 diagram over column 2, row 1 gives "Into [2,1] Width=3
            // Height=4".
            return string.Format("Into [{0},{1}] Width={2} Height={3}", this.DropColumn, this.DropRow, this.Columns, this.Rows);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDragOver(FrameworkElement dropTarget)
        {
            do
            {
                StatsTableCellViewModel cell = null;
                // The first source that yields a cell wins: the element's own context, then its
                // nearest ancestor with a cell context.
                do
                {
                    var targetDataContext = dropTarget.DataContext;
                    var targetVM = targetDataContext as StatsTableCellViewModel;
                    if (targetVM != null)
                    {
                        cell = targetVM;
                        break;
                    }

                    var parentElement = dropTarget.FindParentWithDataContext<StatsTableCellViewModel>();
                    if (parentElement != null)
                    {
                        cell = parentElement.DataContext.Cast<StatsTableCellViewModel>();
                        break;
                    }
                }
                while (false);

                // No cell found keeps the previous drop position.
                if (cell == null)
                {
                    break;
                }

                this.DropRow = cell.Row;
                this.DropColumn = cell.Column;
            }
            while (false);
        }
    }
}
