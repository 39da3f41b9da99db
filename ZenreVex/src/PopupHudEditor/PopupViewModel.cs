/*
 * Binds a popup's tabbed stat pages and look to the editor and maps them to and from a Popup
 * model. SetModel builds one StatPageViewModel per stored page, each with its own undo manager,
 * and GetModel writes the edited values back. Tab add, remove, paste and mass-clone all go through
 * InsertStatPage and RemoveStatPage. These push the opposite operation onto TabsUndoRedoManager
 * and attach or detach the handlers that keep SelectedStatPage in step with each page's selection.
 * Tab placement is held both as an enum and as two exclusive flags whose setters keep all three
 * consistent.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

#endregion

namespace ZenreVex.PopupHudEditor
{
    public partial class PopupViewModel : ViewModelBase<Popup>, IParent, IMultipleFiltersContainer, IMassCloneable
    {
        public bool IsRootPopup { get; set; }

        public override void SetModel(Popup model)
        {
            // While this flag is set, selecting the first page below does not trigger a garbage
            // collection, so it must be cleared at the end.
            _isDeserializing = true;
            // The pages are assigned as a whole collection rather than through InsertStatPage, so
            // loading records no tab undo entries.
            StatPages = model.StatPages.ToObservableCollection(x => new StatPageViewModel(x, new UndoRedoManager(), this));
            SelectedStatPage = StatPages.FirstOrDefault();
            Background = model.Background;
            BackgroundColorPicker.SelectedColor = model.Background;
            IsSmallerTabs = model.IsSmallerTabsSize;
            // The placement is derived through the flag setters. For BottomLeft, IsTabsBottom =
            // true sets BottomLeft, and IsTabsVertical = false then leaves it unchanged because
            // IsTabsBottom is already true.
            IsTabsBottom = model.TabsPlacement == PopupTabsPlacement.BottomLeft;
            IsTabsVertical = model.TabsPlacement == PopupTabsPlacement.LeftTop;
            _isDeserializing = false;
        }

        public override Popup GetModel(Popup model)
        {
            // Writes into and returns the model passed in rather than creating a new one.
            model.StatPages = StatPages.Select(x => x.GetModel()).ToList();
            model.Background = Background;
            model.IsSmallerTabsSize = IsSmallerTabs;
            // The enum is saved, not the two flags; their setters keep it matching.
            model.TabsPlacement = TabsPlacement;
            return model;
        }

        #region Public Properties

        public ObservableCollection<StatPageViewModel> StatPages
        {
            get => _statPages;
            set
            {
                _statPages = value;
                RaisePropertyChanged(nameof(StatPages));
            }
        }

        /// <summary>
        /// Null when the popup has no pages.
        /// </summary>
        public StatPageViewModel FirstStatPage => StatPages.FirstOrDefault();

        public StatPageViewModel SelectedStatPage
        {
            get => _selectedStatPage;
            set
            {
                // Compared before the field is overwritten, because afterwards the values would
                // always be equal; a collection runs only on a real change outside SetModel.
                var shouldCollect = value != _selectedStatPage && !_isDeserializing;
                _selectedStatPage = value;
                // Pushes the selection into the page only when it is not already selected, so
                // re-selecting the current page does not set its flag again.
                if (value != null && !value.IsSelected)
                {
                    value.IsSelected = true;
                }

                RaisePropertyChanged(nameof(SelectedStatPage));
                if (shouldCollect)
                {
                    GCHelper.CollectAndLog();
                }
            }
        }

        public PopupTabsPlacement TabsPlacement
        {
            get => _tabsPlacement;
            set
            {
                _tabsPlacement = value;
                RaisePropertyChanged(nameof(TabsPlacement));
            }
        }

        public bool IsSmallerTabs
        {
            get => _isSmallerTabs;
            set
            {
                _isSmallerTabs = value;
                RaisePropertyChanged(nameof(IsSmallerTabs));
            }
        }

        public string Background
        {
            get => _background;
            set
            {
                _background = value;
                RaisePropertyChanged(nameof(Background));
            }
        }

        public ColorPickerViewModel BackgroundColorPicker
        {
            get => _backgroundColorPicker;
            set
            {
                _backgroundColorPicker = value;
                RaisePropertyChanged(nameof(BackgroundColorPicker));
            }
        }

        #endregion

        /// <summary>
        /// The field is assigned before the side effects so a nested IsTabsBottom setter sees it.
        /// Example: setting true calls IsTabsBottom = false, whose check !IsTabsVertical fails, so
        /// it does not reset to TopLeft, and LeftTop is then applied.
        /// </summary>
        public bool IsTabsVertical
        {
            get => _isTabsVertical;
            set
            {
                _isTabsVertical = value;
                if (value)
                {
                    IsTabsBottom = false;
                    TabsPlacement = PopupTabsPlacement.LeftTop;
                }
                // Falls back to TopLeft only when neither flag is set.
                if (!value && !IsTabsBottom)
                {
                    TabsPlacement = PopupTabsPlacement.TopLeft;
                }
                RaisePropertyChanged(nameof(IsTabsVertical));
            }
        }

        /// <summary>
        /// Mirrors IsTabsVertical: setting true clears vertical and selects BottomLeft, and
        /// clearing both flags yields TopLeft.
        /// </summary>
        public bool IsTabsBottom
        {
            get => _isTabsBottom;
            set
            {
                _isTabsBottom = value;
                if (value)
                {
                    IsTabsVertical = false;
                    TabsPlacement = PopupTabsPlacement.BottomLeft;
                }
                if (!value && !IsTabsVertical)
                {
                    TabsPlacement = PopupTabsPlacement.TopLeft;
                }
                RaisePropertyChanged(nameof(IsTabsBottom));
            }
        }

        #region ICommands

        public ICommand AddNewTabCommand { get; set; }
        public RelayCommand<StatPageViewModel> RemoveTabCommand { get; set; }
        public RelayCommand<StatPageViewModel> PasteCommand { get; set; }
        /// <summary>
        /// A new command instance is built on each get. It is enabled only for a page that has at
        /// least one filter id.
        /// </summary>
        public RelayCommand<StatPageViewModel> MassClonePageCommand =>
            new RelayCommand<StatPageViewModel>(MassClonePageExecute, x => x != null && x.GetFilterIds().Any());
        public ICommand TabsUndoCommand => new RelayCommand(TabsUndoRedoManager.Undo, () => TabsUndoRedoManager.HasUndoOperations);
        public ICommand TabsRedoCommand => new RelayCommand(TabsUndoRedoManager.Redo, () => TabsUndoRedoManager.HasRedoOperations);

        public RelayCommand<PopupTabsPlacement> SwitchTabsPlacementCommand =>
            new RelayCommand<PopupTabsPlacement>(SwitchTabsPlacementExecute, x => TabsPlacement != x);
        #endregion

        #region UndoRedo

        /// <summary>
        /// This undo stack covers only tab insertion and removal, separate from the per-page
        /// managers created for each StatPageViewModel.
        /// </summary>
        public UndoRedoManager TabsUndoRedoManager;

        #endregion

        private void InitCommands()
        {
            AddNewTabCommand = new RelayCommand(AddNewTabCommandExecute);
            RemoveTabCommand = new RelayCommand<StatPageViewModel>(RemoveTabCommandExecute);
            PasteCommand = new RelayCommand<StatPageViewModel>(PasteStatPageExecute, CanPasteStatPage);
        }
        #region tab's commands

        /// <summary>
        /// Sets the enum first, then the flags, whose setters re-derive the same value. For
        /// LeftTop, IsTabsBottom = false briefly sets TopLeft, and IsTabsVertical = true restores
        /// LeftTop.
        /// </summary>
        public void SwitchTabsPlacementExecute(PopupTabsPlacement placement)
        {
            TabsPlacement = placement;
            IsTabsBottom = placement == PopupTabsPlacement.BottomLeft;
            IsTabsVertical = placement == PopupTabsPlacement.LeftTop;
        }

        private bool CanPasteStatPage(StatPageViewModel x)
        {
            // Paste is enabled only while the buffer holds a stat page.
            return ZenreVex.Common.Buffer.GetData<StatPageViewModel>() != null;
        }

        private void PasteStatPageExecute(StatPageViewModel statPage)
        {
            // The buffered page's model is cloned, so the pasted tab does not share a model with
            // the copied one.
            var newStatPage = new StatPageViewModel(ZenreVex.Common.Buffer.GetData<StatPageViewModel>().GetModel().Clone(), new UndoRedoManager(), this);

            // Inserts at the given page's position, shifting it right; a null page or one not in
            // the list appends at the end.
            var index = statPage != null ? StatPages.IndexOf(statPage) : StatPages.Count;
            if (index < 0)
            {
                index = StatPages.Count;
            }
            InsertStatPage(index, newStatPage);
        }

        private void AddNewTabCommandExecute()
        {
            // Groups the insert's undo entry under one named transaction.
            using (new UndoTransaction(TabsUndoRedoManager, "AddNewTab"))
            {
                var newStatPage = new StatPageViewModel(new StatPage { Name = "New tab" }, new UndoRedoManager(), this);

                AddStatPage(newStatPage);

                // Selected only after AddStatPage has subscribed StatPageOnSelected to the new
                // page.
                newStatPage.IsSelected = true;
            }
        }

        private void RemoveTabCommandExecute(StatPageViewModel statPage)
        {
            using (new UndoTransaction(TabsUndoRedoManager, "RemoveTab"))
            {
                var i = StatPages.IndexOf(statPage);

                if (i >= 0)
                {
                    RemoveStatPage(statPage);

                    // Example: removing B at index 1 from A, B, C selects C, which now sits at
                    // index 1. Removing C at index 2 selects B. Removing the only page selects
                    // nothing.
                    if (StatPages.Count > i)
                    {
                        StatPages[i].IsSelected = true;
                    }
                    else if (i > 0)
                    {
                        StatPages[i - 1].IsSelected = true;
                    }
                }
            }
        }

        private void MassClonePageExecute(StatPageViewModel statPage)
        {
            // Offers the page's distinct non-zero filter ids; a null result means the dialog was
            // cancelled.
            var dialogResult = Workflow.Get<IMassCloneDialogService>().ShowDialog(statPage.GetFilterIds().NotEqual(0).Distinct().ToList());
            if (dialogResult == null)
            {
                return;
            }

            var massCloneHelper = new MassCloneHelper();
            // Only the title is copied to the new page; its items come from cloning each source
            // item below.
            var newStatPage = new StatPageViewModel(new StatPage { Title = statPage.Title }, new UndoRedoManager(), this);
            // Flagged before insertion so that InsertStatPage sees IsSelected and makes it the
            // SelectedStatPage.
            newStatPage.IsSelected = true;

            // One MassCloneHelper instance is passed to every item clone.
            statPage.StatPageItems
                .Select(x => x.MassClone(dialogResult, newStatPage, massCloneHelper))
                .Cast<StatPageItemViewModel>()
                .ForEach(x => newStatPage.AddItem(x, true));

            AddStatPage(newStatPage);
        }

        #endregion

        public void AddStatPage(StatPageViewModel statPage)
        {
            InsertStatPage(StatPages.Count, statPage);
        }

        public void InsertStatPage(int index, StatPageViewModel statPage)
        {
            // The undo entry is the matching removal, pushed before the insert happens.
            TabsUndoRedoManager.Push(x => x.RemoveStatPage(statPage), this, nameof(InsertStatPage));
            StatPages.Insert(index, statPage);

            statPage.Selected += StatPageOnSelected;
            statPage.Unselected += StatPageOnUnselected;
            if (statPage.IsSelected)
            {
                SelectedStatPage = statPage;
            }
            // Parent is reassigned even when the page was built with this popup as its parent.
            statPage.Parent = this;
        }

        public void RemoveStatPage(StatPageViewModel statPage)
        {
            // The index is captured before removal so undo reinserts the page at its old position.
            var index = StatPages.IndexOf(statPage);
            TabsUndoRedoManager.Push(x => x.InsertStatPage(index, statPage), this, nameof(RemoveStatPage));
            StatPages.Remove(statPage);
            statPage.Selected -= StatPageOnSelected;
            statPage.Unselected -= StatPageOnUnselected;
        }

        /// <summary>
        /// Returns the margin the tab strip takes. Example: TopLeft with smaller tabs reserves 20
        /// at the top, or 35 otherwise; LeftTop reserves 50 at the left; BottomLeft falls to the
        /// default, with 50 at the bottom.
        /// </summary>
        public Thickness GetNonWorkingAreaThickness()
        {
            switch (TabsPlacement)
            {
                case PopupTabsPlacement.TopLeft:
                {
                    if (IsSmallerTabs)
                    {
                        return new Thickness(2, 20, 2, 2);
                    }
                    return new Thickness(2, 35, 2, 2);
                }
                case PopupTabsPlacement.LeftTop:
                    return new Thickness(50, 2, 2, 2);
                default:
                    return new Thickness(2, 2, 2, 50);
            }
        }

        private void StatPageOnUnselected(StatPageViewModel o)
        {
            // Clears the selection whichever page raised the event.
            SelectedStatPage = null;
        }

        private void StatPageOnSelected(StatPageViewModel o)
        {
            SelectedStatPage = o;
        }

        #region IParent

        public IEnumerable<object> GetChildren()
        {
            return StatPages;
        }

        public IEnumerable<int> GetFilterIds()
        {
            // Flattens every page's ids in page order, keeping duplicates and zeros.
            return StatPages.SelectMany(x => x.GetFilterIds());
        }

        public IEnumerable<IFilterContainer> GetAllFilterContainers()
        {
            return StatPages.SelectMany(x => x.GetAllFilterContainers());
        }

        public ViewModelBase MassClone(MassCloneDialogResult dialogResult, object parent, MassCloneHelper massCloneHelper)
        {
            // Only the pages are cloned into the new popup, in their original order; background
            // and tab settings are left at the new model's values.
            var newPopup = new PopupViewModel(new Popup(), parent);
            StatPages.ForEach(x => newPopup.AddStatPage((StatPageViewModel)x.MassClone(dialogResult, newPopup, massCloneHelper)));
            return newPopup;
        }

        #endregion

        #region Private fields

        private bool _isDeserializing;
        private ObservableCollection<StatPageViewModel> _statPages;

        private StatPageViewModel _selectedStatPage;
        private PopupTabsPlacement _tabsPlacement;
        private bool _isSmallerTabs;
        private string _background;
        private ColorPickerViewModel _backgroundColorPicker;
        private bool _isTabsVertical;
        private bool _isTabsBottom;

        #endregion

        /// <summary>
        /// Applies a background value received as a string to the bound Background property.
        /// </summary>
        private void BackgroundPopup(string e)
        {
            Background = e;
        }
    }
}
