/*
 * Lays out the board groups page in code, with two equal columns: the saved-groups list on the
 * left and one group box per street stacked on the right. Every binding is relative to the page's
 * view model, so each street's Add button passes the item selected in the left list to that
 * street's own AddGroupCommand. The left list's view model is created here when a view model
 * without one is attached.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.FilterEditor;

namespace ZenreVex.Config
{
    /// <summary>
    /// The board groups page (ConfigBoardGroupsViewModel): the saved groups at the left, and the
    /// groups of the flop, the turn and the river, each taking the group chosen at the left.
    /// </summary>
    public class ConfigBoardGroupsView : UserControl
    {
        public ConfigBoardGroupsView()
        {
            // Merged into this control's resources so that the content shown inside it, such as
            // the street lists below, can find the filter editor's resources.
            Resources.MergedDictionaries.Add(new FilterEditorResources());

            var root = new Grid();
            root.ColumnDefinitions.Add(new ColumnDefinition());
            root.ColumnDefinitions.Add(new ColumnDefinition());

            var available = new AvailableFilterGroupsView();
            available.SetBinding(DataContextProperty, new Binding(nameof(ConfigBoardGroupsViewModel.AvailableGroups)));
            root.Children.Add(available);

            var streets = new StackPanel();
            streets.Children.Add(CreateStreet("Flop", nameof(ConfigBoardGroupsViewModel.FlopGroups)));
            streets.Children.Add(CreateStreet("Turn", nameof(ConfigBoardGroupsViewModel.TurnGroups)));
            streets.Children.Add(CreateStreet("River", nameof(ConfigBoardGroupsViewModel.RiverGroups)));
            Grid.SetColumn(streets, 1);
            root.Children.Add(streets);
            Content = root;

            DataContextChanged += (s, e) =>
            {
                // A list is created only when the view model has none, so an existing list and its
                // selection are kept, and each new list gets its own undo history.
                if (DataContext is ConfigBoardGroupsViewModel viewModel && viewModel.AvailableGroups == null)
                    viewModel.AvailableGroups = new AvailableFilterGroupsViewModel(new UndoRedoManager());
            };
        }

        private static GroupBox CreateStreet(string header, string path)
        {
            var add = new Button { Content = "Add the chosen group", HorizontalAlignment = HorizontalAlignment.Left };
            // Paths such as "FlopGroups.AddGroupCommand" resolve against the page's view model,
            // which the group box inherits as its DataContext.
            add.SetBinding(Button.CommandProperty, new Binding(path + ".AddGroupCommand"));
            add.SetBinding(Button.CommandParameterProperty, new Binding("AvailableGroups.SelectedItem"));

            // Shows the street's group list object as content, so how it looks depends on the
            // template WPF finds for its type.
            var list = new ContentPresenter();
            list.SetBinding(ContentPresenter.ContentProperty, new Binding(path));

            var panel = new StackPanel();
            panel.Children.Add(add);
            panel.Children.Add(list);
            return new GroupBox { Header = header, Content = panel, Margin = new Thickness(4) };
        }
    }
}
