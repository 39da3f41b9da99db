/*
 * Builds two always-on-top pinnable popup windows for the player behind the notes icon, taking
 * player, game type, note groups and context from the view model held in DataContext. One window
 * hosts a player notes editor and registers a SaveNotesInWindowHelper on it through attached
 * values. The other stacks a color marker picker above a scrollable list of the player's last
 * hands. That second window closes as soon as a marker is chosen, and on close it marks all of the
 * player's hands as checked.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    public partial class NotesIconManualView : UserControl
    {
        /// <summary>
        /// Caps the last hands at 30, both in the provider request and in the list view.
        /// </summary>
        public const int MaxLastHandsCount = 30;

        /// <summary>
        /// Hard cast: any other DataContext type throws here, and every window built below reads
        /// its data through this property.
        /// </summary>
        private NotesIconManualViewModel Context => (NotesIconManualViewModel) DataContext;

        private Window CreateNotesWindow()
        {
            var window = new PopupWindow(left: 5, top: 5)
            {
                Content = new PlayerNotesView(Context.Player, Context.GameType, Context.GetNoteGroups(), Context.Context),
                Topmost = true
            }.ReduceHeightToFitWorkingArea().ToMoveWindowByLeftMouse().ToPinOnRightClick().SetPinOnLeftClick();

            // The three attached values turn on note saving for this window, bind it to the player
            // and attach a helper built around this same window.
            SaveNotesInWindowHelper.SetEnabled(window, true);
            SaveNotesInWindowHelper.SetPlayer(window, Context.Player);
            SaveNotesInWindowHelper.SetInstance(window, new SaveNotesInWindowHelper(window));

            return window;
        }

        private Window CreateLastHandsWindow()
        {
            Workflow.Get<ILastHandsProvider>().GetLastHandsKnownCards(Context.Player, MaxLastHandsCount);

            // Kept in a local so the marker event below can close the window that shows it.
            var colorMarkerViewModel = new ColorMarkerDialogViewModel(Context.Player, Context.GameType, Context.Context);

            var popupWnd = new PopupWindow(left: 5, top: 5)
            {
                Content = new StackPanel().WithChildren(
                    new ContentControl
                    {
                        Content = colorMarkerViewModel,
                        ContentTemplate = (DataTemplate)Application.Current.FindResource("ColorMarkerDialogNoteIconTemplate"),
                        HorizontalAlignment = HorizontalAlignment.Left,
                    },
                    new LastHandsDialogView(Context.Player, MaxLastHandsCount, Context.GetNoteGroups().ToList())
                        .PackedIntoDarkScrollViewer()
                        .WithMaxHeight(300)
                        .WithMargin(top: 8)
                )
            }.ReduceHeightToFitWorkingArea().ToMoveWindowByLeftMouse().SetPinOnLeftClick().ToPinOnMoved(true).ToPinOnRightClick();

            // Picking a marker closes the popup, which also runs the Closed handler below.
            colorMarkerViewModel.ColorMarkerChanged += marker => popupWnd.Close();

            popupWnd.Closed += (a, b) => Workflow.Get<IUncheckedHandsService>().SetAllHandsChecked(Context.Player); // prevent unchecked signs if hands list was opened
            popupWnd.Topmost = true;
            popupWnd.ToCloseAfterNote();

            return popupWnd;
        }
    }
}
