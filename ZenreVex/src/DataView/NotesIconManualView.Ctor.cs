using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Common;
using ZenreVex.Database;
using ZenreVex.Import;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class NotesIconManualView
    {
        /// <summary>
        /// A left click opens the player's notes, a right click his last hands. The marker shows
        /// that he has notes; the count, his hands with known cards not yet looked at.
        /// </summary>
        public NotesIconManualView()
        {
            InitializeComponent();
            Background = BrushCache.Default.GetBrush(ConfigNotes.I.Background);
            BorderBrush = BrushCache.Default.GetBrush(ConfigNotes.I.SeparatorBrush);
            BorderThickness = new Thickness(1);
            Cursor = Cursors.Hand;
            rectNotesMarker.Fill = BrushCache.Default.GetBrush(ConfigNotes.I.StatNoteMarkerBrush);
            rectNotesMarker.Width = 5;
            rectNotesMarker.Height = 5;
            rectNotesMarker.HorizontalAlignment = HorizontalAlignment.Right;
            rectNotesMarker.VerticalAlignment = VerticalAlignment.Top;
            borderHandsCount.HorizontalAlignment = HorizontalAlignment.Center;

            Loaded += (s, e) => UpdateMarkers();
            MouseLeftButtonUp += (s, e) =>
            {
                e.Handled = true;
                CreateNotesWindow().Show();
            };
            MouseRightButtonUp += (s, e) =>
            {
                e.Handled = true;
                Window window = CreateLastHandsWindow();
                // The count goes once the hands list was looked at.
                window.Closed += (ws, we) => UpdateMarkers();
                window.Show();
            };
        }

        /// <summary>
        /// The notes and hands are read off the UI thread, as the hands come from the database.
        /// </summary>
        private void UpdateMarkers()
        {
            NicknameRoom player = Context.Player;
            Task.Run(() =>
            {
                bool hasNotes = Workflow.Get<PlayerNotesProvider>().GetNotes(player).Any();
                int uncheckedHandsCount = Workflow.Get<IUncheckedHandsService>().GetUncheckedHandsCount(player, MaxLastHandsCount);
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    rectNotesMarker.Visibility = hasNotes ? Visibility.Visible : Visibility.Hidden;
                    borderHandsCount.Child = new TextBlock { Text = uncheckedHandsCount.ToString(), FontSize = 9, Foreground = Brushes.White, Margin = new Thickness(2, 0, 2, 0) };
                    borderHandsCount.Visibility = uncheckedHandsCount > 0 ? Visibility.Visible : Visibility.Collapsed;
                }));
            });
        }
    }
}
