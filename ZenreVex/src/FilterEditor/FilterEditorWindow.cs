/*
 * Builds the editor window in code and binds every part to a FilterEditorViewModel set as
 * DataContext. The name box and the tab view are enabled by IsEditable, the lock notice shows by
 * Filter.IsEditingBlocked, and the title follows the filter's name. The shortcuts reach the model
 * through the typed DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Common;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// The window of the filter editor: the filter's name, Save, and the filter's tabs. Ctrl+Z and
    /// Ctrl+Y undo and redo in the selected tab, Ctrl+S saves.
    /// </summary>
    public class FilterEditorWindow : Window
    {
        public FilterEditorWindow()
        {
            Width = 900;
            Height = 650;
            SetBinding(TitleProperty, new Binding("Filter.Name"));

            var name = new TextBox { MinWidth = 200, Margin = new Thickness(4) };
            // The name reaches the filter when the box loses focus, not on each keystroke, so the
            // title changes then too.
            name.SetBinding(TextBox.TextProperty, new Binding("Filter.Name") { UpdateSourceTrigger = UpdateSourceTrigger.LostFocus });
            name.SetBinding(IsEnabledProperty, new Binding("IsEditable"));

            var save = new Button { Content = "Save", Margin = new Thickness(4), Padding = new Thickness(8, 2, 8, 2) };
            save.SetBinding(Button.CommandProperty, new Binding("SaveCommand"));

            var locked = new TextBlock { Text = "Locked: this filter of a pack can't be edited", Margin = new Thickness(4), VerticalAlignment = VerticalAlignment.Center };
            // True shows the notice; false collapses it, so it takes no room in the row.
            locked.SetBinding(VisibilityProperty, new Binding("Filter.IsEditingBlocked") { Converter = new BooleanToVisibilityConverter() });

            var top = new StackPanel { Orientation = Orientation.Horizontal };
            top.Children.Add(name);
            top.Children.Add(save);
            top.Children.Add(locked);
            DockPanel.SetDock(top, Dock.Top);

            var view = new FilterView();
            // The tab view works on the FilterViewModel, not on the window's model.
            view.SetBinding(DataContextProperty, new Binding("Filter"));
            view.SetBinding(IsEnabledProperty, new Binding("IsEditable"));

            var root = new DockPanel();
            root.Children.Add(top);
            // Added last, the view fills the space the DockPanel leaves below the top row.
            root.Children.Add(view);
            Content = root;

            // With no FilterEditorViewModel set, the null check makes each shortcut do nothing.
            InputBindings.Add(new KeyBinding { Key = Key.Z, Modifiers = ModifierKeys.Control, Command = new RelayCommand(() => DataContext?.Filter.UndoExecute()) });
            InputBindings.Add(new KeyBinding { Key = Key.Y, Modifiers = ModifierKeys.Control, Command = new RelayCommand(() => DataContext?.Filter.RedoExecute()) });
            InputBindings.Add(new KeyBinding { Key = Key.S, Modifiers = ModifierKeys.Control, Command = new RelayCommand(() => DataContext?.SaveCommand.Execute(null)) });
        }

        /// <summary>
        /// The typed property hides the base one; any other kind of object set as DataContext reads
        /// back as null here.
        /// </summary>
        public new FilterEditorViewModel DataContext
        {
            get => base.DataContext as FilterEditorViewModel;
            set => base.DataContext = value;
        }
    }
}
