/*
 * Changing either count runs a callback that adds Auto-sized definitions, or removes them from the
 * end, until the column or row collection has exactly that many. Columns and rows are handled
 * independently of each other.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A grid whose columns and rows follow ColumnsCount and RowsCount (bound to a table), each
    /// sized to its content, so a table's cells can be placed by Grid.Column and Grid.Row.
    /// </summary>
    public class DynamicGrid : Grid
    {
        /// <summary>
        /// The default is 0, so an unbound grid has no columns. WPF runs the callback only when the
        /// value actually changes.
        /// </summary>
        public static readonly DependencyProperty ColumnsCountProperty = DependencyProperty.Register(
            "ColumnsCount", typeof(int), typeof(DynamicGrid), new PropertyMetadata(0, (d, e) => ((DynamicGrid)d).UpdateColumns()));

        public static readonly DependencyProperty RowsCountProperty = DependencyProperty.Register(
            "RowsCount", typeof(int), typeof(DynamicGrid), new PropertyMetadata(0, (d, e) => ((DynamicGrid)d).UpdateRows()));

        public int ColumnsCount
        {
            get { return (int)GetValue(ColumnsCountProperty); }
            set { SetValue(ColumnsCountProperty, value); }
        }

        public int RowsCount
        {
            get { return (int)GetValue(RowsCountProperty); }
            set { SetValue(RowsCountProperty, value); }
        }

        private void UpdateColumns()
        {
            // Shrinking removes from the end, so cells in the kept columns stay put: going from 5
            // to 3 removes columns 4 and 3.
            while (ColumnDefinitions.Count < ColumnsCount)
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            while (ColumnDefinitions.Count > ColumnsCount)
                ColumnDefinitions.RemoveAt(ColumnDefinitions.Count - 1);
        }

        private void UpdateRows()
        {
            // Rows work the same way: going from 2 to 4 appends rows 2 and 3 at Auto height.
            while (RowDefinitions.Count < RowsCount)
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            while (RowDefinitions.Count > RowsCount)
                RowDefinitions.RemoveAt(RowDefinitions.Count - 1);
        }
    }
}
