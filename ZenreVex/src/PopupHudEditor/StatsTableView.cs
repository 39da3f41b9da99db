/*
 * Builds the editor's table view in code on top of an ItemsControl. Its items are the table's
 * cells, placed on a grid whose size follows the view model. Each cell gets a
 * StatsTableCellViewManual whose DataContext is the cell and whose grid position and span are
 * bound to it. Clicks become focus and selection changes on the cell view models, and each context
 * menu entry binds by name to a command of the table view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A stats table in the editor: its cells laid out on a StatsTableGrid, one
    /// StatsTableCellViewManual each (made as the cell's own container, so the cell view has its
    /// cell when it is initialized). A click focuses and selects a cell (Ctrl adds it to the
    /// selection, Shift selects the block up to the focused cell); a double click edits a text
    /// cell. The table is told the size it was given, and takes dropped postflop diagrams.
    /// </summary>
    public class StatsTableView : ItemsControl
    {
        public StatsTableView()
        {
            // This is needed so the click handler can move keyboard focus to the table.
            Focusable = true;
            SetBinding(ItemsSourceProperty, new Binding(nameof(StatsTableViewModel.Cells)));

            var panel = new FrameworkElementFactory(typeof(StatsTableGrid));
            panel.SetBinding(DynamicGrid.ColumnsCountProperty, new Binding(nameof(StatsTableViewModel.ColumnsCount)));
            panel.SetBinding(DynamicGrid.RowsCountProperty, new Binding(nameof(StatsTableViewModel.RowsCount)));
            // The grid's column and row counts follow the view model, so adding or deleting rows
            // and columns resizes the panel.
            ItemsPanel = new ItemsPanelTemplate(panel);

            // The view model learns the table's rendered size whenever it changes; nothing is sent
            // without a table DataContext.
            SizeChanged += (s, e) =>
            {
                if (DataContext is StatsTableViewModel table)
                {
                    table.ActualWidth = ActualWidth;
                    table.ActualHeight = ActualHeight;
                }
            };

            ContextMenu = CreateContextMenu();

            // A postflop diagram is dropped on the table: the cell under the pointer tells where.
            ZenreVex.Common.DragDropController.SetIsDropTarget(this, true);
        }

        /// <summary>
        /// A cell view passed in as an item is used directly, and every other item gets a new cell
        /// view.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is StatsTableCellViewManual;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new StatsTableCellViewManual();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var view = (FrameworkElement)element;
            // DataContext is set before the bindings so that they resolve against the cell, and
            // the span bindings let a merged cell cover several grid slots.
            view.DataContext = item;
            view.SetBinding(Grid.ColumnProperty, new Binding(nameof(StatsTableCellViewModel.Column)));
            view.SetBinding(Grid.RowProperty, new Binding(nameof(StatsTableCellViewModel.Row)));
            view.SetBinding(Grid.ColumnSpanProperty, new Binding(nameof(StatsTableCellViewModel.ColumnSpan)));
            view.SetBinding(Grid.RowSpanProperty, new Binding(nameof(StatsTableCellViewModel.RowSpan)));
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            var source = e.OriginalSource as FrameworkElement;
            // The cell comes from the clicked element's DataContext or, failing that, from the
            // nearest ancestor whose DataContext is a cell.
            var cell = source?.DataContext as StatsTableCellViewModel
                       ?? source?.FindParentWithDataContext<StatsTableCellViewModel>()?.DataContext as StatsTableCellViewModel;
            var table = DataContext as StatsTableViewModel;
            if (cell == null || table == null)
                return;

            Keyboard.Focus(this);
            // A double click on a text cell only starts editing, and the selection stays as it
            // was.
            if (e.ClickCount == 2 && cell.Content is TextCellContentViewModel text)
            {
                text.IsInEditMode = true;
                return;
            }

            // Modifiers are compared exactly, so Ctrl+Shift matches neither branch and acts as a
            // plain click. Ctrl toggles only this cell and leaves the focus where it was.
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                cell.IsSelected = !cell.IsSelected;
                return;
            }

            // For example, a focused cell at column 1, row 1 and a Shift click at column 3, row 0
            // give left 1, top 0, right 3 and bottom 1. Cells in that block are selected, all
            // others are cleared, and focus does not move. A Shift click with no focused cell
            // falls through to a plain click.
            if (Keyboard.Modifiers == ModifierKeys.Shift && table.FocusedCell != null)
            {
                StatsTableCellViewModel focused = table.FocusedCell;
                int left = System.Math.Min(focused.Column, cell.Column), top = System.Math.Min(focused.Row, cell.Row);
                int right = System.Math.Max(focused.Column, cell.Column), bottom = System.Math.Max(focused.Row, cell.Row);
                foreach (StatsTableCellViewModel x in table.Cells)
                    x.IsSelected = x.IsInRectangle(left, top, right, bottom);
                return;
            }

            // A plain click clears every other selection, then focuses and selects the clicked
            // cell.
            foreach (StatsTableCellViewModel x in table.Cells)
            {
                if (x != cell && x.IsSelected)
                    x.IsSelected = false;
            }

            cell.IsFocused = true;
            cell.IsSelected = true;
        }

        /// <summary>
        /// The entries are grouped by separators into clipboard, style and merge, row and column,
        /// and mass-clone actions, each bound by name to a table command.
        /// </summary>
        private ContextMenu CreateContextMenu()
        {
            var menu = new ContextMenu();
            menu.Items.Add(MenuItem("Copy", nameof(StatsTableViewModel.CopyCommand)));
            menu.Items.Add(MenuItem("Cut", nameof(StatsTableViewModel.CutCommand)));
            menu.Items.Add(MenuItem("Paste", nameof(StatsTableViewModel.PasteCommand)));
            menu.Items.Add(MenuItem("Clear", nameof(StatsTableViewModel.ClearCommand)));
            menu.Items.Add(new Separator());
            menu.Items.Add(MenuItem("Copy style", nameof(StatsTableViewModel.CopyStyleCommand)));
            menu.Items.Add(MenuItem("Paste style", nameof(StatsTableViewModel.PasteStyleCommand)));
            menu.Items.Add(MenuItem("Merge cells", nameof(StatsTableViewModel.MergeCommand)));
            menu.Items.Add(new Separator());
            menu.Items.Add(MenuItem("Add column left", nameof(StatsTableViewModel.AddColumnLeftCommand)));
            menu.Items.Add(MenuItem("Add column right", nameof(StatsTableViewModel.AddColumnRightCommand)));
            menu.Items.Add(MenuItem("Add row above", nameof(StatsTableViewModel.AddRowAboveCommand)));
            menu.Items.Add(MenuItem("Add row below", nameof(StatsTableViewModel.AddRowBelowCommand)));
            menu.Items.Add(MenuItem("Delete column", nameof(StatsTableViewModel.DeleteColumnCommand)));
            menu.Items.Add(MenuItem("Delete row", nameof(StatsTableViewModel.DeleteRowCommand)));
            menu.Items.Add(new Separator());
            menu.Items.Add(MenuItem("Mass clone", nameof(StatsTableViewModel.MassCloneCommand)));
            return menu;
        }

        /// <summary>
        /// Inside this method its own name hides the MenuItem type in member access, so the command
        /// property is named in full.
        /// </summary>
        private static MenuItem MenuItem(string header, string command)
        {
            var item = new MenuItem { Header = header };
            item.SetBinding(System.Windows.Controls.MenuItem.CommandProperty, new Binding(command));
            return item;
        }
    }
}
