/*
 * Builds a WPF menu of quick-note choices for a player and hand, and backs the settings dialog
 * that edits those notes. On initialization the control creates its commands and then fills a root
 * item from either a list of note groups or a single group. For each group it offers custom text,
 * an empty note, any stored fixed notes read from the quick-notes repository, and a settings
 * entry. Picking a note calls the quick-notes service and may close the hosting window. The two
 * view models copy stored quick notes in and out of editable form and save them back through the
 * repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.ViewModels;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Properties;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Implements Menu for choosing quick notes
    /// </summary>
    public partial class QuickNoteMenu : Menu
    {
        /// <summary>
        /// When this is non-null, CreateMenu uses it and ignores NoteGroup, giving one submenu per
        /// group.
        /// </summary>
        public static readonly DependencyProperty NoteGroupsProperty =
            DependencyProperty.Register("NoteGroups", typeof(IEnumerable<NoteGroup>), typeof(QuickNoteMenu),
                new PropertyMetadata(null));

        /// <summary>
        /// Player associated with new notes
        /// </summary>
        public static readonly DependencyProperty PlayerProperty =
            DependencyProperty.Register("Player", typeof(NicknameRoom), typeof(QuickNoteMenu), new PropertyMetadata(default(NicknameRoom)));

        /// <summary>
        /// Read only when the root item is first created, so later changes do not reach an existing
        /// root item's header.
        /// </summary>
        public static readonly DependencyProperty RootHeaderProperty =
            DependencyProperty.Register("RootHeader", typeof(object), typeof(QuickNoteMenu),
                new PropertyMetadata(null));

        /// <summary>
        /// Passed unchanged to the quick-notes service and to the custom note window with each new
        /// note.
        /// </summary>
        public static readonly DependencyProperty HandProperty =
            DependencyProperty.Register("Hand", typeof(Hand), typeof(QuickNoteMenu),
                new PropertyMetadata(null));

        public static readonly DependencyProperty NoteGroupProperty =
            DependencyProperty.Register("NoteGroup", typeof(NoteGroup), typeof(QuickNoteMenu),
                new PropertyMetadata(null));


        /// <summary>
        /// Created lazily by CreateMenu and then reused, so rebuilding the menu replaces its
        /// children rather than adding another root.
        /// </summary>
        private MenuItem rootItem;
        private readonly IEnumerable<NoteGroup> noteGroups;

        /// <summary>
        /// Assigned in InitCommands; menu items copy these references when they are built, so they
        /// must be set before CreateMenu runs.
        /// </summary>
        public RelayCommand<NoteGroup> AddEmptyNoteCommand;
        public RelayCommand<NoteGroup> AddCustomNoteCommand;
        public RelayCommand<NoteGroup> OpenSettingsDialogCommand;

        /// <summary>
        /// Resolved again from Workflow each time the menu is built, then read by
        /// FillGroupMenuItem.
        /// </summary>
        private QuickNotesRepository _quickNotesRepository;

        public IEnumerable<NoteGroup> NoteGroups
        {
            get => (IEnumerable<NoteGroup>)GetValue(NoteGroupsProperty);
            set => SetValue(NoteGroupsProperty, value);
        }

        /// <summary>
        /// Player associated with new notes
        /// </summary>
        public NicknameRoom Player
        {
            get { return (NicknameRoom)GetValue(PlayerProperty); }
            set { SetValue(PlayerProperty, value); }
        }

        /// <summary>
        /// Gets or sets root item header
        /// </summary>
        public object RootHeader
        {
            get { return GetValue(RootHeaderProperty); }
            set { SetValue(RootHeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets hand object associated with this notegroup
        /// </summary>
        public Hand Hand
        {
            get { return (Hand)GetValue(HandProperty); }
            set { SetValue(HandProperty, value); }
        }

        /// <summary>
        /// Selected note group
        /// </summary>
        public NoteGroup NoteGroup
        {
            get { return (NoteGroup)GetValue(NoteGroupProperty); }
            set { SetValue(NoteGroupProperty, value); }
        }

        /// <summary>
        /// Root item of menu
        /// </summary>
        public MenuItem RootItem
        {
            get { return rootItem; }
            set { rootItem = value; }
        }

        /// <summary>
        /// NoteGroups is set last; CreateMenu throws unless it or NoteGroup is non-null.
        /// </summary>
        public QuickNoteMenu(IEnumerable<NoteGroup> noteGroups, NicknameRoom player, Hand hand) : this()
        {
            Player = player;
            Hand = hand;
            NoteGroups = noteGroups;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Commands are created first because CreateMenu assigns them to the items it builds.
            InitCommands();
            CreateMenu();
        }

        private void CreateMenu()
        {
            if (rootItem == null)
            {
                rootItem = new MenuItem {Header = RootHeader, Padding = new Thickness(2)};
                Items.Add(rootItem);
            }
            // Clearing lets CreateMenu run again without duplicating entries.
            rootItem.Items.Clear();

            _quickNotesRepository = Workflow.Get<QuickNotesRepository>();

            // If both sources are set, only NoteGroups is used; the single NoteGroup is filled
            // straight into the root with no extra submenu level.
            if (NoteGroups != null)
            {
                foreach (var noteGroup in NoteGroups)
                {
                    MenuItem groupMenu;

                    rootItem.Items.Add(groupMenu = new MenuItem {Header = noteGroup.Title});
                    FillGroupMenuItem(groupMenu, noteGroup);
                }
            }
            else if (NoteGroup != null)
            {
                FillGroupMenuItem(rootItem, NoteGroup);
            }
            else
            {
                throw new InvalidOperationException("Both NoteGroups and NoteGroup are null");
            }
        }

        /// <summary>
        /// Item order per group is: custom text, empty note, a separator plus one item per stored
        /// note when any exist, then a separator and the settings item.
        /// </summary>
        private void FillGroupMenuItem(MenuItem menuItem, NoteGroup noteGroup)
        {
            menuItem.Items.Add(CreateCustomNoteMenutItem((noteGroup)));
            var emptyNoteMenuItem = new MenuItem
            {
                Header = ZenreVex.Properties.Common.NoText,
                Command = AddEmptyNoteCommand,
                CommandParameter = noteGroup
            };
            // Enables the CollapseOnDisabled attached behaviour on the group item.
            CollapseOnDisabled.SetEnable(menuItem, true);
            menuItem.Items.Add(emptyNoteMenuItem);

            var notes = _quickNotesRepository.Get(noteGroup.Id);
            // A group with no stored record or an empty list gets no extra separator, so custom,
            // empty and settings items are all it shows.
            if (notes != null && notes.QuickNotes.Count > 0)
            {
                menuItem.Items.Add(new Separator());
                foreach (var quickNote in _quickNotesRepository.Get(noteGroup.Id).QuickNotes)
                {
                    // Each item's command captures its note's text and group when the menu is
                    // built; the CommandParameter is not read by that command.
                    menuItem.Items.Add(new MenuItem
                    {
                        Header = quickNote.Text,
                        Command = new RelayCommand(() => AddNote(quickNote.Text, noteGroup)),
                        CommandParameter = quickNote
                    });
                }
            }
            menuItem.Items.Add(new Separator());
            menuItem.Items.Add(new MenuItem
            {
                Header = ZenreVex.Properties.Common.SettingsWraped,
                Command = OpenSettingsDialogCommand,
                CommandParameter = noteGroup
            });
        }

        /// <summary>
        /// Rebuilds the whole menu only when the changed notes belong to a group this menu shows,
        /// checking NoteGroups first and then NoteGroup.
        /// </summary>
        private void UpdateMenuItems(NoteGroupQuickNotes notes)
        {
            if (NoteGroups != null && NoteGroups.Any(x => x.Id == notes.GroupId))
            {
                CreateMenu();
            }
            else if (NoteGroup != null && NoteGroup.Id == notes.GroupId)
            {
                CreateMenu();
            }
        }

        private void InitCommands()
        {
            // The empty-note choice sends a null text to AddNote.
            AddEmptyNoteCommand = new RelayCommand<NoteGroup>((noteGroup) => AddNote(null, noteGroup));
            AddCustomNoteCommand = new RelayCommand<NoteGroup>(OpenCustomNoteWindow);
            OpenSettingsDialogCommand = new RelayCommand<NoteGroup>(OpenSettingsWindow);
        }

        public MenuItem CreateCustomNoteMenutItem(NoteGroup noteGroup)
        {
            return new MenuItem()
            {
                Header = "Custom text...",
                Command = AddCustomNoteCommand,
                CommandParameter = noteGroup

            };
        }

        /// <summary>
        /// Adds the note for the current Player and Hand, then lets the hosting window decide
        /// whether to close.
        /// </summary>
        private void AddNote(string text, NoteGroup noteGroup)
        {
            Workflow.Get<QuickNotesService>().AddQuickNote(Player, noteGroup, text, Hand);

            CloseWindowIfNeed();
        }

        private void OpenSettingsWindow(NoteGroup noteGroup)
        {
            var window = new QuickNotesSettingsWindow();

            // A group with nothing stored yet gets a new empty record tagged with its Id, so the
            // dialog can start from an empty list.
            var notes = Workflow.Get<QuickNotesRepository>().Get(noteGroup.Id);
            if (notes == null)
            {
                notes = new NoteGroupQuickNotes();
                notes.GroupId = noteGroup.Id;
            }
            window.DataContext = new QuickNotesSettingsViewModel(notes);
            window.Topmost = true;
            window.NoteGroupName = noteGroup.Title;
            // Shown without blocking, topmost so it stays above the window that hosts the menu.
            window.Show();
        }

        private void OpenCustomNoteWindow(NoteGroup noteGroup)
        {
            // Calls the helper for windows of type CustomNoteWindow before opening a new one.
            AppWindowsHelper.CloseWindowsOfType<CustomNoteWindow>();

            // CloseWindowIfNeed is handed over so the custom note window can close this menu's
            // host after its note is added.
            var window = new CustomNoteWindow(Player, noteGroup, Hand, CloseWindowIfNeed);

            WindowPositionHelper.SetToOpenNearMouseToFitMonitor(window).Show();
        }

        /// <summary>
        /// Closes parent window if it needed
        /// </summary>
        private void CloseWindowIfNeed()
        {
            Window parentWindow = this.FindParentWindow();
            // Closes only when the CloseAfterNote attached property on the parent window is true;
            // with no parent window nothing happens.
            if (parentWindow != null && WindowAttachedProperties.GetCloseAfterNote(parentWindow))
                parentWindow.Close();
        }
    }

    /// <summary>
    /// Edits the fixed notes of one note group and writes them back through the repository.
    /// </summary>
    public class QuickNotesSettingsViewModel : ViewModelBase<NoteGroupQuickNotes>
    {
        private ListViewModel<QuickNote, QuickNoteViewModel> quickNotes;

        public ListViewModel<QuickNote, QuickNoteViewModel> QuickNotes
        {
            get { return quickNotes; }
            set { quickNotes = value; RaisePropertyChanged(nameof(QuickNotes)); }
        }

        public QuickNotesSettingsViewModel(NoteGroupQuickNotes model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {

        }

        public override void SetModel(NoteGroupQuickNotes model)
        {
            // Each call wraps the model's notes in a new list view model with its own fresh
            // undo/redo manager, one view model per note.
            QuickNotes = new ListViewModel<QuickNote, QuickNoteViewModel>(model.QuickNotes, new Common.UndoRedo.Zenmenia.UndoRedoManager(), x => new QuickNoteViewModel(x));
        }

        public override NoteGroupQuickNotes GetModel(NoteGroupQuickNotes model)
        {
            // Blank and whitespace-only entries are dropped, so texts "fold", "  " and "" are
            // saved as just "fold".
            model.QuickNotes = QuickNotes.GetModel().Where(x => !String.IsNullOrWhiteSpace(x.Text)).ToList();

            return model;
        }

        public void Save()
        {
            // Builds the model from the current edits, including the blank-entry filter, before
            // handing it to the repository.
            Workflow.Get<Model.QuickNotesRepository>().Save(GetModel());
        }
    }

    /// <summary>
    /// Holds one quick note's text for editing; SetModel copies the text in and GetModel writes it
    /// back to the given model.
    /// </summary>
    public class QuickNoteViewModel : ViewModelBase<QuickNote>
    {
        private string text;

        public string Text
        {
            get { return text; }
            set { text = value; RaisePropertyChanged(nameof(Text)); }
        }

        public QuickNoteViewModel(QuickNote model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {

        }

        public override void SetModel(QuickNote model)
        {
            Text = model.Text;
        }

        public override QuickNote GetModel(QuickNote model)
        {
            model.Text = Text;

            return model;
        }
    }
}
