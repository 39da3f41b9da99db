using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Saves the notes edited in a popup window when the window closes: the notes lists in it
    /// that were changed are written into the player's notes, and for each stat whose notes were
    /// edited NotesOnStatSaved is published, so its note markers show or hide.
    /// </summary>
    public class SaveNotesInWindowHelper
    {
        public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached(
            "Enabled", typeof(bool), typeof(SaveNotesInWindowHelper), new PropertyMetadata(false, OnEnabledChanged));

        /// <summary>
        /// Whose notes the window edits.
        /// </summary>
        public static readonly DependencyProperty PlayerProperty = DependencyProperty.RegisterAttached(
            "Player", typeof(NicknameRoom), typeof(SaveNotesInWindowHelper), new PropertyMetadata(default(NicknameRoom)));

        /// <summary>
        /// The helper that saves the window's notes; a window with none gets one when it closes.
        /// </summary>
        public static readonly DependencyProperty InstanceProperty = DependencyProperty.RegisterAttached(
            "Instance", typeof(SaveNotesInWindowHelper), typeof(SaveNotesInWindowHelper), new PropertyMetadata(null));

        private readonly Window popupWindow;

        public SaveNotesInWindowHelper(Window popupWindow)
        {
            this.popupWindow = popupWindow;
        }

        public static void SetEnabled(Window window, bool value) => window.SetValue(EnabledProperty, value);

        public static bool GetEnabled(Window window) => (bool)window.GetValue(EnabledProperty);

        public static void SetPlayer(Window window, NicknameRoom value) => window.SetValue(PlayerProperty, value);

        public static NicknameRoom GetPlayer(Window window) => (NicknameRoom)window.GetValue(PlayerProperty);

        public static void SetInstance(Window window, SaveNotesInWindowHelper value) => window.SetValue(InstanceProperty, value);

        public static SaveNotesInWindowHelper GetInstance(Window window) => (SaveNotesInWindowHelper)window.GetValue(InstanceProperty);

        private static void OnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is Window window))
                return;

            window.Closing -= OnWindowClosing;
            if ((bool)e.NewValue)
                window.Closing += OnWindowClosing;
        }

        private static void OnWindowClosing(object sender, CancelEventArgs e)
        {
            var window = (Window)sender;
            (GetInstance(window) ?? new SaveNotesInWindowHelper(window)).SaveNotes();
        }

        /// <summary>
        /// Writes the changed notes lists of the window; notes added meanwhile elsewhere (quick
        /// notes) are kept, since each list replaces only the notes it was given.
        /// </summary>
        private void SaveNotes()
        {
            List<NotesListView> changedLists = FindNotesLists(popupWindow).Where(x => x.RequiresSave).ToList();
            if (changedLists.Count == 0)
                return;

            NicknameRoom player = GetPlayer(popupWindow);
            var provider = Workflow.Get<PlayerNotesProvider>();
            List<Note> notes = provider.GetNotes(player);
            foreach (NotesListView list in changedLists)
            {
                list.WriteNotesTo(notes);
                list.RequiresSave = false;
            }
            provider.SaveNotes(player, notes);

            // The lists' PlayerNotes are those of the statistics data the window was built from,
            // so the views of that data see the saved notes too.
            foreach (PlayerNotes playerNotes in changedLists.Select(x => x.PlayerNotes).Where(x => x != null).Distinct())
                playerNotes.Notes = new List<Note>(notes);

            foreach (StatNotesListView list in changedLists.OfType<StatNotesListView>())
            {
                Workflow.EventAggregator.GetEvent<NotesOnStatSaved>().Publish(new NotesSavedEventArgs
                {
                    Player = player,
                    FilterId = list.FilterId,
                    PlayerNotes = list.PlayerNotes ?? new PlayerNotes { Player = player, Notes = new List<Note>(notes) }
                });
            }
        }

        /// <summary>
        /// Through the logical tree too: the pages of a popup's tabs that are not selected are out
        /// of the visual tree. Each element is looked into once.
        /// </summary>
        private static IEnumerable<NotesListView> FindNotesLists(DependencyObject parent, HashSet<DependencyObject> seen = null)
        {
            seen = seen ?? new HashSet<DependencyObject> { parent };
            IEnumerable<DependencyObject> children = LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>();
            if (parent is Visual)
                children = children.Concat(Enumerable.Range(0, VisualTreeHelper.GetChildrenCount(parent)).Select(i => VisualTreeHelper.GetChild(parent, i)));
            foreach (DependencyObject child in children.Where(seen.Add).ToList())
            {
                if (child is NotesListView list)
                    yield return list;
                else
                    foreach (NotesListView inner in FindNotesLists(child, seen))
                        yield return inner;
            }
        }
    }
}
