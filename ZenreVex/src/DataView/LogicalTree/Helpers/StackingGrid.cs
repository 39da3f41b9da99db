using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView.LogicalTree.Helpers
{
    /// <summary>
    /// The grid of a HUD stats table outside table mode: rows and columns in which no cell is
    /// shown take no room, so the cells left close up.
    /// </summary>
    public class StackingGrid : Grid
    {
        protected override Size MeasureOverride(Size constraint)
        {
            var visible = Children.OfType<UIElement>().Where(x => x.Visibility != Visibility.Collapsed).ToList();

            for (int row = 0; row < RowDefinitions.Count; row++)
            {
                bool used = visible.Any(x => GetRow(x) <= row && row < GetRow(x) + GetRowSpan(x));
                RowDefinitions[row].Height = used ? GridLength.Auto : new GridLength(0);
            }

            for (int column = 0; column < ColumnDefinitions.Count; column++)
            {
                bool used = visible.Any(x => GetColumn(x) <= column && column < GetColumn(x) + GetColumnSpan(x));
                ColumnDefinitions[column].Width = used ? GridLength.Auto : new GridLength(0);
            }

            return base.MeasureOverride(constraint);
        }
    }
}
