/*
 * Builds the whole window in code, with no XAML: a scrollable list of text boxes, an add button
 * and a Save button. The list and the add button find their data by binding paths on the
 * DataContext, so it must expose QuickNotes with Items and AddNewItemCommand.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ZenreVex.DataView;

namespace ZenreVex.Common.ViewModels
{
    /// <summary>
    /// Edits the quick notes of one note group (its DataContext is a QuickNotesSettingsViewModel):
    /// one text box per note, a button to add one, and Save, which keeps the non-empty ones.
    /// </summary>
    public class QuickNotesSettingsWindow : Window
    {
        private string noteGroupName;

        public string NoteGroupName
        {
            get => noteGroupName;
            set
            {
                noteGroupName = value;
                // The window title follows the name, but setting Title directly does not change
                // NoteGroupName.
                Title = value;
            }
        }

        public QuickNotesSettingsWindow()
        {
            Width = 320;
            SizeToContent = SizeToContent.Height;

            var noteTemplate = new DataTemplate();
            var text = new FrameworkElementFactory(typeof(TextBox));
            // Updating on each keystroke writes the text to the note at once, so pressing Enter
            // for the default Save button does not lose the edit in the focused box.
            text.SetBinding(TextBox.TextProperty, new Binding(nameof(QuickNoteViewModel.Text)) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            text.SetValue(MarginProperty, new Thickness(0, 0, 0, 4));
            noteTemplate.VisualTree = text;

            var notes = new ItemsControl { ItemTemplate = noteTemplate };
            // Path bindings resolve whenever DataContext is set, so the view model may be assigned
            // after the window is built.
            notes.SetBinding(ItemsControl.ItemsSourceProperty, "QuickNotes.Items");

            var add = new Button { Content = "+", Width = 24, HorizontalAlignment = HorizontalAlignment.Left };
            add.SetBinding(Button.CommandProperty, "QuickNotes.AddNewItemCommand");

            var save = new Button { Content = "Save", MinWidth = 70, IsDefault = true, HorizontalAlignment = HorizontalAlignment.Right };
            // The cast throws if DataContext is not a QuickNotesSettingsViewModel, and the window
            // closes only if Save returns without throwing.
            save.Click += (s, e) =>
            {
                ((QuickNotesSettingsViewModel)DataContext).Save();
                Close();
            };

            var panel = new StackPanel { Margin = new Thickness(8) };
            // With the height capped at 400, a long list scrolls instead of growing the window,
            // which sizes its height to its content.
            panel.Children.Add(new ScrollViewer { Content = notes, MaxHeight = 400, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
            panel.Children.Add(add);
            panel.Children.Add(save);
            Content = panel;
        }
    }
}
