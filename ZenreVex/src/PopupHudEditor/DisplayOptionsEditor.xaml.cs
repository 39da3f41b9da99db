using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Edits the display conditions of an item or a cell; a filter chosen in a list's box is added
    /// to that list.
    /// </summary>
    public partial class DisplayOptionsEditor : UserControl
    {
        public DisplayOptionsEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The saved filters, to add to the lists.
        /// </summary>
        public static List<Filter> AllFilters => Workflow.Get<Repository<Filter>>()?.ListObjects.OrderBy(x => x.Name).ToList() ?? new List<Filter>();

        private void OnFilterChosen(object sender, SelectionChangedEventArgs e)
        {
            var box = (ComboBox)sender;
            if (box.SelectedItem is Filter filter && box.DataContext is ListViewModel<Filter, MultiEntityViewModel<Filter>> list)
            {
                if (list.Items.All(x => x.Model.Id != filter.Id))
                    list.AddItem(list.CreateViewModelInstance(filter));
                box.SelectedItem = null;
            }
        }
    }
}
