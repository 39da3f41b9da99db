using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The Clone, Clone and replace and Edit buttons of a cell that shows a saved entity; each is
    /// shown only when the content can do it.
    /// </summary>
    public class CellContentCommandsView : StackPanel
    {
        public CellContentCommandsView()
        {
            Orientation = Orientation.Horizontal;
            Children.Add(CreateButton("Clone", () => (DataContext as IHasCloneExecute)?.CloneExecute()));
            Children.Add(CreateButton("Clone and replace", () => (DataContext as IHasCloneAndReplaceExecute)?.CloneAndReplaceExecute()));
            Children.Add(CreateButton("Edit", () => (DataContext as IHasEditExecute)?.EditExecute()));
            DataContextChanged += (s, e) =>
            {
                Children[0].Visibility = DataContext is IHasCloneExecute ? Visibility.Visible : Visibility.Collapsed;
                Children[1].Visibility = DataContext is IHasCloneAndReplaceExecute ? Visibility.Visible : Visibility.Collapsed;
                Children[2].Visibility = DataContext is IHasEditExecute ? Visibility.Visible : Visibility.Collapsed;
            };
        }

        private static Button CreateButton(string text, System.Action execute)
        {
            var button = new Button { Content = text, Margin = new Thickness(0, 2, 4, 2), Padding = new Thickness(4, 0, 4, 0) };
            button.Click += (s, e) => execute();
            return button;
        }
    }
}
