using System.Collections.Generic;
using System.Windows.Controls;
using ZenreVex.Common;

namespace ZenreVex.Config
{
    public partial class ConfigView
    {
        private readonly List<ConfigPage> _pages;
        private readonly ConfigPlayerAliasesViewModel _aliases;

        /// <summary>
        /// The settings: one tab per settings page, then the aliases tab.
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

            _aliases = new ConfigPlayerAliasesViewModel();
            AliasesTab.Header = "Aliases";
            AliasesTab.Content = new PlayerAliasesView { DataContext = _aliases };
            tabs.SelectedIndex = 0;
        }

        /// <summary>
        /// Saves every page to its file and the aliases to their repository.
        /// </summary>
        public void Save()
        {
            _pages.ForEach(x => x.ViewModel.Save());
            _aliases.Save();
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
