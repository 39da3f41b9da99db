/*
 * Templated control that combines a notes list with a menu of the player's last hands. Once the
 * template is applied, the menu gets its hands from the last hands provider, is hidden if there
 * are none, and clicking a hand puts it into a note. The add button swaps itself for the notes
 * list, adds an empty note and pins the window.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    public partial class StatNotesDialogView : Control
    {
        readonly StatisticsViewData _statisticsViewData;
        readonly StatisticsViewContext _statisticsViewContext;

        public int FilterId { get; set; }

        /// <summary>
        /// Largest number of hands the menu asks the provider for.
        /// </summary>
        const int MaxLastHands = 50;

        public static readonly DependencyProperty StatNotesListProperty =
            DependencyProperty.Register("StatNotesList",
            typeof(StatNotesListView),
            typeof(StatNotesDialogView));

        public StatNotesListView StatNotesList
        {
            get { return (StatNotesListView)GetValue(StatNotesListProperty); }
            set { SetValue(StatNotesListProperty, value); }
        }

        /// <summary>
        /// Both template parts are looked up on every access and only exist once the template is
        /// applied.
        /// </summary>
        Button AddNoteButton => (Button)GetTemplateChild("PART_AddNoteButton");

        HandList.HandsMenu HandsMenu => (HandList.HandsMenu)GetTemplateChild("PART_HandsMenu");


        /// <summary>
        /// The menu keeps the delegate and can call it again later, while the Any check runs only
        /// once here, so the menu stays collapsed even if hands appear afterwards.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            HandsMenu.Heroname = _statisticsViewData.Player.Nickname;
            HandsMenu.GetSourceHands = GetSourceHands;
            if (!HandsMenu.GetSourceHands().Any())
            {
                HandsMenu.Visibility = Visibility.Collapsed;
            }
            HandsMenu.HandViewAdded += OnHandViewAdded;

            AddNoteButton.Click += AddNoteButtonOnClick;
        }

        /// <summary>
        /// Appends an empty note with the caret at its start, then pins the parent window so it
        /// stays open during editing.
        /// </summary>
        void AddNoteButtonOnClick(object sender, RoutedEventArgs e)
        {
            AddNoteButton.Visibility = Visibility.Collapsed;
            StatNotesList.Visibility = Visibility.Visible;
            StatNotesList.InsertNote(StatNotesList.CreateEmptyNote(), prependedData: false).NoteBox.SetCaretBeforeFirstBlock();

            this.FindParentWindow().PinIfPinable();
        }

        /// <summary>
        /// Pins the window that contains the notes list.
        /// </summary>
        void OnStatNotesListMouseButton(object sender, MouseButtonEventArgs e)
        {
            StatNotesList.FindParentWindow().PinIfPinable();
        }

        private IEnumerable<Hand> GetSourceHands()
        {
            return Workflow.Get<ILastHandsProvider>().GetLastHands(_statisticsViewData.Player, MaxLastHands);
        }

        /// <summary>
        /// On click, the hand goes in at the caret of the last focused note; if no note has had
        /// focus, a new empty note gets it and its caret moves to the start. Either way the list is
        /// flagged for saving, the menu closes and the list is shown.
        /// </summary>
        void OnHandViewAdded(HandView handView)
        {
            handView.PreviewMouseLeftButtonUp += (s, e) =>
            {
                NoteManualView noteView = StatNotesList.LastFocusedNoteView;
                if (noteView != null)
                {
                    noteView.NoteBox.InsertHand(handView.Hand, noteView.NoteBox.CaretPosition);
                }
                else
                {
                    noteView = StatNotesList.InsertNote(StatNotesList.CreateEmptyNote());
                    noteView.NoteBox.InsertHand(handView.Hand, noteView.NoteBox.CaretPosition);
                    noteView.NoteBox.SetCaretBeforeFirstBlock();
                }

                StatNotesList.RequiresSave = true;

                HandsMenu.CloseMenu();

                StatNotesList.Visibility = Visibility.Visible;
            };

        }
    }
}
