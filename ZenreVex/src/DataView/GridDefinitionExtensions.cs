using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    public static class GridDefinitionExtensions
    {
        public static ColumnDefinition ToColumnDefinition(this GridLength width)
        {
            return new ColumnDefinition { Width = width };
        }

        public static RowDefinition ToRowDefinition(this GridLength height)
        {
            return new RowDefinition { Height = height };
        }

        public static ColumnDefinition WithMinWidth(this ColumnDefinition column, double minWidth)
        {
            column.MinWidth = minWidth;
            return column;
        }

        public static RowDefinition WithMinHeight(this RowDefinition row, double minHeight)
        {
            row.MinHeight = minHeight;
            return row;
        }

        /// <summary>
        /// Adds the element to the grid over the cells from (left, top) to (right, bottom), both
        /// ends included, above the other children by the z-index.
        /// </summary>
        public static Grid AddChild(this Grid grid, UIElement element, int top, int right, int bottom, int left, int zIndex)
        {
            Grid.SetRow(element, top);
            Grid.SetColumn(element, left);
            Grid.SetRowSpan(element, bottom - top + 1);
            Grid.SetColumnSpan(element, right - left + 1);
            Panel.SetZIndex(element, zIndex);
            grid.Children.Add(element);
            return grid;
        }

        /// <summary>
        /// Adds a row of the given height (e.g. Star, 1) below the grid's rows.
        /// </summary>
        public static Grid AddRow(this Grid grid, GridUnitType unitType, double value)
        {
            grid.RowDefinitions.Add(new GridLength(value, unitType).ToRowDefinition());
            return grid;
        }

        /// <summary>
        /// Adds the element to the grid's cell (column, row) and returns the grid.
        /// </summary>
        public static Grid Add(this Grid grid, UIElement element, int column, int row)
        {
            Grid.SetColumn(element, column);
            Grid.SetRow(element, row);
            grid.Children.Add(element);
            return grid;
        }
    }
}
