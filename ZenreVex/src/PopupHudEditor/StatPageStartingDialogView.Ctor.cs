/*
 * Wires the page's "+" popup in code. The table button calls AddTable on the DataContext with the
 * chosen size. The other buttons run commands bound by name from the page view model, and every
 * button closes the popup afterwards.
 */
using System.Windows;
using System.Windows.Data;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatPageStartingDialogView
    {
        /// <summary>
        /// The "+" of a page: its buttons add a table (of CreateTableCommandParameter's size), tabs,
        /// a preflop diagram, hands or notes to the page it is shown on (its DataContext).
        /// </summary>
        public StatPageStartingDialogView()
        {
            InitializeComponent();
            // The parameter is created before any click, so the table button always has a size to
            // read.
            CreateTableCommandParameter = new CreateTableCommandParameter();

            Unloaded += StatPageStartingDialogView_OnUnLoaded;
            // The visibility change is passed on with empty event args instead of its own.
            IsVisibleChanged += (s, e) => StatPageStartingDialogView_OnIsVisibleChanged(s, System.EventArgs.Empty);
            Popup.Opened += (s, e) => StatPageStartingDialogView_OnLoaded(s, e);

            ButtonAddTable.Click += (s, e) =>
            {
                (DataContext as IAddTable)?.AddTable(CreateTableCommandParameter.Columns, CreateTableCommandParameter.Rows);
                Popup.IsOpen = false;
            };
            ButtonAddTabs.SetBinding(System.Windows.Controls.Primitives.ButtonBase.CommandProperty, new Binding(nameof(StatPageViewModel.AddTabsCommand)));
            ButtonAddPreflopDiagram.SetBinding(System.Windows.Controls.Primitives.ButtonBase.CommandProperty, new Binding(nameof(StatPageViewModel.AddPreflopDiagramCommand)));
            ButtonAddHands.SetBinding(System.Windows.Controls.Primitives.ButtonBase.CommandProperty, new Binding(nameof(StatPageViewModel.AddHandsCommand)));
            ButtonAddNotes.SetBinding(System.Windows.Controls.Primitives.ButtonBase.CommandProperty, new Binding(nameof(StatPageViewModel.AddNotesCommand)));
            // Each of these buttons closes the popup when clicked, in addition to the command it
            // runs.
            foreach (UIElement button in new UIElement[] { ButtonAddTabs, ButtonAddPreflopDiagram, ButtonAddHands, ButtonAddNotes })
                ((System.Windows.Controls.Button)button).Click += (s, e) => Popup.IsOpen = false;
        }
    }
}
