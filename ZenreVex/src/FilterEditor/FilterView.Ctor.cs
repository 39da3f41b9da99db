using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ZenreVex.Common;

namespace ZenreVex.FilterEditor
{
    public partial class FilterView
    {
        /// <summary>
        /// The five tabs of a filter (FilterViewModel): actions, hand strength, preflop, bet sizing
        /// and groups, each shown by its template; the action details panel has the width it was
        /// last left at.
        /// </summary>
        public FilterView()
        {
            InitializeComponent();
            Resources.MergedDictionaries.Add(new FilterEditorResources());
            SidePanelsDefaultWidth = 200;

            var tabs = (TabControl)ActionTabItem.Parent;
            ActionTabItem.Header = "Actions";
            ActionTabItem.SetBinding(ContentControl.ContentProperty, new Binding(nameof(FilterViewModel.ActionTab)));
            ActionTabItem.SetBinding(TabItem.IsSelectedProperty, new Binding("ActionTab.IsSelected") { Mode = BindingMode.TwoWay });
            tabs.Items.Add(CreateTab("Hand strength", nameof(FilterViewModel.HandStrengthTab)));
            tabs.Items.Add(CreateTab("Preflop", nameof(FilterViewModel.PreflopTab)));
            tabs.Items.Add(CreateTab("Bet sizing", nameof(FilterViewModel.BetSizing)));
            tabs.Items.Add(CreateTab("Groups", nameof(FilterViewModel.Groups)));

            ActionDetailsView.Header = "Description";
            ActionDetailsView.SetBinding(ContentControl.ContentProperty, new Binding("Model") { Converter = new FilterDescriptionConverter() });
            ActionDetailsView.Width = ConfigFilterEditorWindow.I.ActionDetailsPanelWidth;
            ActionDetailsView.MaxWidth = double.IsNaN(ConfigFilterEditorWindow.I.ActionDetailsPanelWidth) ? SidePanelsDefaultWidth : ConfigFilterEditorWindow.I.ActionDetailsPanelWidth;
        }

        private static TabItem CreateTab(string header, string path)
        {
            var tab = new TabItem { Header = header };
            tab.SetBinding(ContentControl.ContentProperty, new Binding(path));
            tab.SetBinding(TabItem.IsSelectedProperty, new Binding(path + ".IsSelected") { Mode = BindingMode.TwoWay });
            return tab;
        }
    }
}
