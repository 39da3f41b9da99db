/*
 * Builds a two-column grid by reflection over the view model's type. Each property that
 * CreateEditor can handle gets a label in the auto-width column and a bound editor in the 160-wide
 * column. Every binding path is only a property name, so it resolves against the DataContext that
 * ConfigPage.Create sets, not against the type passed in here.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ZenreVex.Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// The view of a settings page that has none of its own: one row per public property of its
    /// view model: a check box for a flag, a text box for a number, a text or a colour.
    /// </summary>
    public class AutoConfigView : UserControl
    {
        public AutoConfigView(Type viewModelType)
        {
            var grid = new Grid { Margin = new Thickness(8) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(160) });

            // Takes only properties declared on the view model type itself that are readable and
            // are not indexers, so anything inherited from its base class gets no row.
            var properties = viewModelType.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(x => x.CanRead && x.GetIndexParameters().Length == 0);

            foreach (PropertyInfo property in properties)
            {
                FrameworkElement editor = CreateEditor(property);
                if (editor == null)
                    continue;

                // The row index is the count of rows added so far, so a skipped property leaves no
                // empty row.
                int row = grid.RowDefinitions.Count;
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // ToWords turns "GapBetweenStatsX" into "Gap between stats x".
                var label = new TextBlock { Text = ConfigPage.ToWords(property.Name), Margin = new Thickness(0, 3, 8, 3), VerticalAlignment = VerticalAlignment.Center };
                Grid.SetRow(label, row);
                Grid.SetRow(editor, row);
                Grid.SetColumn(editor, 1);
                editor.Margin = new Thickness(0, 3, 0, 3);
                grid.Children.Add(label);
                grid.Children.Add(editor);
            }

            Content = grid;
        }

        private static FrameworkElement CreateEditor(PropertyInfo property)
        {
            Type type = property.PropertyType;

            // This is checked before CanWrite because the text box edits the picker's
            // SelectedColor, so a colour property needs no setter of its own.
            if (type == typeof(ColorPickerViewModel))
                return CreateTextBox(property.Name + "." + nameof(ColorPickerViewModel.SelectedColor));

            // Every other editor writes the property itself, so without a setter no editor is
            // made.
            if (!property.CanWrite)
                return null;

            if (type == typeof(bool))
            {
                var checkBox = new CheckBox { VerticalAlignment = VerticalAlignment.Center };
                checkBox.SetBinding(CheckBox.IsCheckedProperty, property.Name);
                return checkBox;
            }

            // int, double and string share the text box, and the binding converts the text for the
            // two numeric types.
            if (type == typeof(int) || type == typeof(double) || type == typeof(string))
                return CreateTextBox(property.Name);

            return null;
        }

        private static TextBox CreateTextBox(string path)
        {
            var textBox = new TextBox();
            // The source is updated when the box loses focus, so the property changes once per
            // edit rather than on every keystroke.
            textBox.SetBinding(TextBox.TextProperty, new Binding(path) { UpdateSourceTrigger = UpdateSourceTrigger.LostFocus });
            return textBox;
        }
    }
}
