/*
 * Builds the entities panel in code: a search box docked on top and, filling the rest, one tab per
 * entity list. Each list entry shows its name and is marked as a drag source, so it can be dragged
 * onto a table.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The editor's entities panel (EditorEntitiesViewModel): a search box and the lists of
    /// filters, postflop diagrams, badges and expression stats, whose entries are dragged onto
    /// table cells.
    /// </summary>
    public class EditorEntitiesView : DockPanel
    {
        public EditorEntitiesView()
        {
            var search = new TextBox { Margin = new Thickness(2) };
            // The text reaches SearchText on every keystroke, not only when the box loses focus.
            search.SetBinding(TextBox.TextProperty, new Binding(nameof(EditorEntitiesViewModel.SearchText)) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            SetDock(search, Dock.Top);
            Children.Add(search);

            var tabs = new TabControl();
            tabs.Items.Add(CreateList("Filters", nameof(EditorEntitiesViewModel.Filters)));
            tabs.Items.Add(CreateList("Diagrams", nameof(EditorEntitiesViewModel.PostflopDiagrams)));
            tabs.Items.Add(CreateList("Badges", nameof(EditorEntitiesViewModel.Badges)));
            tabs.Items.Add(CreateList("Stats", nameof(EditorEntitiesViewModel.ExpressionStats)));
            Children.Add(tabs);
        }

        /// <summary>
        /// Makes one tab whose list binds to the named collection of the DataContext; the scroll
        /// bar appears only when the entries overflow.
        /// </summary>
        private static TabItem CreateList(string header, string path)
        {
            var entry = new FrameworkElementFactory(typeof(TextBlock));
            // Each entry is bound as an EntityDragItem and shows its Name.
            entry.SetBinding(TextBlock.TextProperty, new Binding(nameof(EntityDragItem.Name)));
            entry.SetValue(DragDropController.IsDragSourceProperty, true);

            var list = new ItemsControl { ItemTemplate = new DataTemplate { VisualTree = entry } };
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(path));
            return new TabItem { Header = header, Content = new ScrollViewer { Content = list, VerticalScrollBarVisibility = ScrollBarVisibility.Auto } };
        }
    }
}
