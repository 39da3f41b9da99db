/*
 * Describes a grid without building it. Column widths and row heights are kept as GridLength lists
 * and turned into a real Grid only when GetRootView is called. After that, child views are added,
 * removed and listed through that Grid's Children collection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Logical description of a Grid: its columns and rows and the children placed in them (see
    /// FrameworkElementLogical.SetColumnRow).
    /// </summary>
    public class GridLogical : FrameworkElementLogical
    {
        public List<GridLength> Columns = new List<GridLength>();

        public List<GridLength> Rows = new List<GridLength>();

        public GridLogical()
        {
            Children = new List<FrameworkElementLogical>();
        }

        public override FrameworkElement GetRootView()
        {
            var grid = new Grid();
            // Definitions are added in list order, so an index into Columns or Rows is the grid
            // column or row a child is placed in.
            Columns.ForEach(x => grid.ColumnDefinitions.Add(x.ToColumnDefinition()));
            Rows.ForEach(x => grid.RowDefinitions.Add(x.ToRowDefinition()));
            return SetProperties(grid);
        }

        /// <summary>
        /// rootView must be the Grid made by GetRootView; any other element fails the cast.
        /// </summary>
        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            ((Grid)rootView).Children.Add(child);
        }

        public override void RemoveChild(FrameworkElement rootView, FrameworkElement child)
        {
            ((Grid)rootView).Children.Remove(child);
        }

        public override IEnumerable<FrameworkElement> GetChildrenViews(FrameworkElement rootView)
        {
            // Children that are UIElements but not FrameworkElements are skipped.
            return ((Grid)rootView).Children.OfType<FrameworkElement>();
        }
    }
}
