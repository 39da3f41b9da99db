using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    public partial class EditorWindow
    {
        /// <summary>
        /// The editor of popup or HUD profiles (the EditorViewModel given): the entities panel at
        /// the left, the working area in the middle, the properties of the selected item at the
        /// right, with the panels' widths as last left. The keys of the window (undo, redo, copy,
        /// cut, paste, delete) go to OnWindowKeyDown.
        /// </summary>
        public EditorWindow(EditorViewModel viewModel)
        {
            InitializeComponent();
            Resources.MergedDictionaries.Add(new EditorResources());
            DataContext = viewModel;
            Title = viewModel.EditorTitle;
            Width = 1200;
            Height = 800;

            PreviewButton.SetBinding(Button.CommandProperty, new Binding(nameof(EditorViewModel.PreviewCommand)));
            SaveButton.SetBinding(Button.CommandProperty, new Binding(nameof(EditorViewModel.SaveCommand)));

            var workingArea = new PopupHudEditorForm();
            Grid.SetRow(workingArea, 1);
            Grid.SetColumn(workingArea, 2);
            LayoutRoot.Children.Add(workingArea);

            newTablePopup.Child = CreateNewTableChooser();

            FiltersTreeView.Header = "Filters, badges, stats";
            FiltersTreeView.Content = new EditorEntitiesView { DataContext = new EditorEntitiesViewModel() };
            // A panel never dragged starts at the least width, so a drag changes (and saves) its width.
            FiltersTreeView.Width = double.IsNaN(ConfigPopupHudEditor.I.FiltersTreeWidth) ? minTableViewWidth : ConfigPopupHudEditor.I.FiltersTreeWidth;
            FiltersTreeView.MaxWidth = double.IsNaN(ConfigPopupHudEditor.I.FiltersTreeWidth) ? minTableViewWidth : ConfigPopupHudEditor.I.FiltersTreeWidth;

            var properties = new ContentControl();
            properties.Resources.MergedDictionaries.Add(new PropertiesResources());
            properties.SetBinding(ContentControl.ContentProperty, new Binding(nameof(EditorViewModel.SelectedItem)));
            PropertiesView.Header = "Properties";
            PropertiesView.Content = new ScrollViewer { Content = properties, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            PropertiesView.Width = double.IsNaN(ConfigPopupHudEditor.I.PropertiesPanelWidth) ? minTableViewWidth : ConfigPopupHudEditor.I.PropertiesPanelWidth;
            PropertiesView.MaxWidth = double.IsNaN(ConfigPopupHudEditor.I.PropertiesPanelWidth) ? minTableViewWidth : ConfigPopupHudEditor.I.PropertiesPanelWidth;

            KeyDown += OnWindowKeyDown;
        }

        /// <summary>
        /// Columns and rows of a new table, and Create, which puts it on the selected tab.
        /// </summary>
        private FrameworkElement CreateNewTableChooser()
        {
            var columns = new TextBox { Text = "3", Width = 30 };
            var rows = new TextBox { Text = "3", Width = 30 };
            var create = new Button { Content = "Create", Margin = new Thickness(4, 0, 0, 0) };
            create.Click += (s, e) =>
            {
                var viewModel = DataContext as EditorViewModel;
                var page = (viewModel?.SelectedPopup ?? viewModel?.RootPopup)?.SelectedStatPage;
                if (page != null && int.TryParse(columns.Text, out int c) && int.TryParse(rows.Text, out int r) && c > 0 && r > 0)
                    page.AddTable(c, r);
                newTablePopup.IsOpen = false;
            };

            var panel = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(6) };
            panel.Children.Add(new TextBlock { Text = "Columns " });
            panel.Children.Add(columns);
            panel.Children.Add(new TextBlock { Text = " rows " });
            panel.Children.Add(rows);
            panel.Children.Add(create);
            return new Border { Child = panel, Background = SystemColors.WindowBrush, BorderBrush = SystemColors.ActiveBorderBrush, BorderThickness = new Thickness(1) };
        }
    }
}
