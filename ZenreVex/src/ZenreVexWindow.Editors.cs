using System;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.FilterEditor;
using ZenreVex.Model;

namespace ZenreVex
{
    public partial class ZenreVexWindow
    {
        /// <summary>
        /// The main menu opens the editors: the filter editor (on a filter chosen, or a new one)
        /// and the popup and HUD editors.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            var menu = (Menu)SettingsItem.Parent;
            var filters = new MenuItem { Header = "Filters" };
            filters.Click += (s, args) => new FiltersWindow { Owner = this }.Show();
            menu.Items.Add(filters);
            AddPopupHudEditorItems(menu);
        }

        /// <summary>
        /// The items that open the popup and HUD editors.
        /// </summary>
        partial void AddPopupHudEditorItems(Menu menu);
    }
}
