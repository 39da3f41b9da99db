using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ZenreVex.Database;
using ZenreVex.Common;

namespace ZenreVex.Config
{
    public partial class ConfigView
    {
        private readonly List<ConfigPage> _pages;
        private readonly ConfigPlayerAliasesViewModel _aliases;
        private readonly ConfigBadgesViewModel _badges = new ConfigBadgesViewModel();
        private readonly TabItem _badgesTab;

        /// <summary>
        /// The settings: one tab per settings page, the database tab, the badges tab, then the
        /// aliases tab.
        /// </summary>
        public ConfigView()
        {
            InitializeComponent();

            var tabs = (TabControl)AliasesTab.Parent;
            _pages = ConfigPage.CreateAll();
            for (int i = 0; i < _pages.Count; i++)
            {
                ConfigPage page = _pages[i];
                tabs.Items.Insert(i, new TabItem
                {
                    Header = page.Title,
                    Content = new ConfigContainer
                    {
                        Content = page.View,
                        ResetToDefaultCommand = page.ViewModel.ResetToDefaultCommand
                    }
                });
            }

            // The database in use, and the switch to another (which restarts the program).
            var database = new StackPanel { Margin = new Thickness(8), DataContext = new ConfigDatabaseViewModel { DatabaseName = ConfigDbServer.I.DatabaseName } };
            var databaseName = new TextBlock();
            databaseName.SetBinding(TextBlock.TextProperty, "DatabaseName");
            var changeDatabase = new Button { Content = "Change database", HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 8, 0, 0) };
            changeDatabase.SetBinding(ButtonBase.CommandProperty, "ChangeDatabaseCommand");
            database.Children.Add(databaseName);
            database.Children.Add(changeDatabase);
            tabs.Items.Insert(_pages.Count, new TabItem { Header = "Database", Content = database });
            _badgesTab = new TabItem { Header = "Badges", Content = new ConfigBadgesView { DataContext = _badges } };
            tabs.Items.Insert(_pages.Count + 1, _badgesTab);

            _aliases = new ConfigPlayerAliasesViewModel();
            AliasesTab.Header = "Aliases";
            AliasesTab.Content = new PlayerAliasesView { DataContext = _aliases };
            tabs.SelectedIndex = 0;
        }

        /// <summary>
        /// Saves every page to its file and the badges and aliases to their repositories.
        /// </summary>
        public void Save()
        {
            _pages.ForEach(x => x.ViewModel.Save());
            _badges.Save();
            _aliases.Save();
        }

        /// <summary>
        /// Shows the badges tab with the badge selected.
        /// </summary>
        public void ShowBadge(int badgeId)
        {
            _badgesTab.IsSelected = true;
            _badges.Select(badgeId);
        }

        /// <summary>
        /// Drops unsaved edits: every page shows its stored settings again.
        /// </summary>
        public void Load()
        {
            _pages.ForEach(x => x.ViewModel.Load());
        }
    }
}
