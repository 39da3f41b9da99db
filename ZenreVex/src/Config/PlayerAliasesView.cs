using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ZenreVex.Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// The aliases tab of the settings window: the aliases, and the name and players of the
    /// selected one. DataContext is a ConfigPlayerAliasesViewModel.
    /// </summary>
    public class PlayerAliasesView : UserControl
    {
        public PlayerAliasesView()
        {
            var aliases = new ListBox { Width = 220, DisplayMemberPath = nameof(PlayerAliasViewModel.Title) };
            aliases.SetBinding(ItemsControl.ItemsSourceProperty, nameof(ConfigPlayerAliasesViewModel.Aliases));
            aliases.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty,
                new Binding(nameof(ConfigPlayerAliasesViewModel.SelectedAlias)) { Mode = BindingMode.TwoWay });

            var add = new Button { Content = "Add alias", Margin = new Thickness(0, 0, 4, 0) };
            add.SetBinding(Button.CommandProperty, nameof(ConfigPlayerAliasesViewModel.AddAliasCommand));
            var remove = new Button { Content = "Remove alias" };
            remove.SetBinding(Button.CommandProperty, nameof(ConfigPlayerAliasesViewModel.RemoveAliasCommand));
            remove.SetBinding(Button.CommandParameterProperty, nameof(ConfigPlayerAliasesViewModel.SelectedAlias));

            var aliasButtons = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 4, 0, 0) };
            aliasButtons.Children.Add(add);
            aliasButtons.Children.Add(remove);

            var left = new DockPanel { Margin = new Thickness(0, 0, 8, 0) };
            DockPanel.SetDock(aliasButtons, Dock.Bottom);
            left.Children.Add(aliasButtons);
            left.Children.Add(aliases);

            var name = new TextBox { Margin = new Thickness(0, 0, 0, 4) };
            name.SetBinding(TextBox.TextProperty, new Binding(nameof(PlayerAliasViewModel.Name)) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            var players = new ListBox();
            players.SetBinding(ItemsControl.ItemsSourceProperty, nameof(PlayerAliasViewModel.Players));
            var addPlayer = new Button { Content = "Add player", HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 4, 0, 0) };
            addPlayer.SetBinding(Button.CommandProperty, nameof(PlayerAliasViewModel.AddPlayerCommand));

            var selected = new DockPanel();
            selected.SetBinding(DataContextProperty, nameof(ConfigPlayerAliasesViewModel.SelectedAlias));
            DockPanel.SetDock(name, Dock.Top);
            DockPanel.SetDock(addPlayer, Dock.Bottom);
            selected.Children.Add(name);
            selected.Children.Add(addPlayer);
            selected.Children.Add(players);

            var root = new DockPanel { Margin = new Thickness(8) };
            DockPanel.SetDock(left, Dock.Left);
            root.Children.Add(left);
            root.Children.Add(selected);
            Content = root;
        }
    }
}
