using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Common
{
    public static class ItemsControlExtensions
    {
        /// <summary>
        /// Moves an item of the control from one index to another: in its ItemsSource when that is
        /// a list, else in its Items. A selected item stays selected. bounds is where the item is
        /// shown after the move, which the move itself does not need.
        /// </summary>
        public static void MoveItem(this ItemsControl itemsControl, int fromIndex, int toIndex, Rect bounds)
        {
            if (itemsControl == null || fromIndex == toIndex)
                return;

            IList items = itemsControl.ItemsSource as IList ?? itemsControl.Items;
            if (fromIndex < 0 || fromIndex >= items.Count || toIndex < 0 || toIndex >= items.Count)
                return;

            object item = items[fromIndex];
            bool wasSelected = itemsControl is Selector selector && Equals(selector.SelectedItem, item);

            items.RemoveAt(fromIndex);
            items.Insert(toIndex, item);

            if (wasSelected)
                ((Selector)itemsControl).SelectedItem = item;
        }
    }
}
