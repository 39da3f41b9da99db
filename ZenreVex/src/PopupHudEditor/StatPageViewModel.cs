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

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// One tab of a popup in the editor: the items placed on it (tables, tabs, diagrams, notes,
    /// hands), with its own undo history. Adding and deleting items is undoable.
    /// </summary>
    public class StatPageViewModel : ViewModelBase<StatPage>, IParent, IMultipleFiltersContainer, IMassCloneable, IAddTable, ISelectable<StatPageViewModel>
    {
        /// <summary>
        /// Where a new item goes on the page, inside the working area's margin.
        /// </summary>
        private static readonly Point NewItemPosition = new Point(10, 10);

        private ObservableCollection<StatPageItemViewModel> _statPageItems;
        private string _title;
        private bool _isSelected;
        private StatsTableViewModel _focusedStatsTable;
        private Size _itemsArea;

        public event Action<StatPageViewModel> Selected;
        public event Action<StatPageViewModel> Unselected;

        public StatPageViewModel(StatPage model, UndoRedoManager undoRedoManager, PopupViewModel parent)
            : base(model, false, parent)
        {
            UndoRedoManager = undoRedoManager;
            SetModel(model);
        }

        public UndoRedoManager UndoRedoManager { get; }

        public ObservableCollection<StatPageItemViewModel> StatPageItems
        {
            get => _statPageItems;
            private set
            {
                _statPageItems = value;
                RaisePropertyChanged(nameof(StatPageItems));
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// Selecting a page unselects the other pages of its popup first, so the popup ends with
        /// this page as its selected one.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                    return;

                _isSelected = value;
                if (value)
                {
                    (Parent as PopupViewModel)?.StatPages?.Where(x => x != this && x.IsSelected).ToList().ForEach(x => x.IsSelected = false);
                    Selected?.Invoke(this);
                    // Pages loaded with the popup are not subscribed to, so the popup is told
                    // directly as well.
                    if (Parent is PopupViewModel popup && popup.SelectedStatPage != this)
                        popup.SelectedStatPage = this;
                }
                else
                {
                    Unselected?.Invoke(this);
                }

                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// The table that the clipboard keys and Delete act on: the last one selected on this
        /// page.
        /// </summary>
        public StatsTableViewModel FocusedStatsTable
        {
            get => _focusedStatsTable;
            set
            {
                _focusedStatsTable = value;
                RaisePropertyChanged(nameof(FocusedStatsTable));
            }
        }

        /// <summary>
        /// Right and bottom edge of the farthest item, so the working area can be scrolled to it.
        /// </summary>
        public Size ItemsArea
        {
            get => _itemsArea;
            private set
            {
                _itemsArea = value;
                RaisePropertyChanged(nameof(ItemsArea));
            }
        }

        public IEnumerable<StatPageItemViewModel> SelectedItems => StatPageItems.Where(x => x.IsSelected);

        public ICommand DeleleSelectedItemsCommand => new RelayCommand(DeleteSelectedItemsExecute, () => SelectedItems.Any());

        public ICommand UndoCommand => new RelayCommand(UndoRedoManager.Undo, () => UndoRedoManager.HasUndoOperations);

        public ICommand RedoCommand => new RelayCommand(UndoRedoManager.Redo, () => UndoRedoManager.HasRedoOperations);

        public ICommand AddTabsCommand => new RelayCommand(() => AddContent(new Popup(new StatPage { Name = "New tab" }), new Size(300, 200)));

        public ICommand AddPreflopDiagramCommand => new RelayCommand(() => AddContent(new PreflopDiagramOptions(), new Size(double.NaN, double.NaN)));

        public ICommand AddHandsCommand => new RelayCommand(() => AddContent(new HandsContainer(), new Size(300, 150)));

        public ICommand AddNotesCommand => new RelayCommand(() => AddContent(new NotesContainer(), new Size(200, 100)));

        /// <summary>
        /// Puts the page on the clipboard, for pasting as a new tab.
        /// </summary>
        public ICommand CopyCommand => new RelayCommand(() => ZenreVex.Common.Buffer.SetData(this));

        public ICommand PastePageItemCommand => new RelayCommand(PastePageItemExecute, () => ZenreVex.Common.Buffer.GetData<List<StatPageItemViewModel>>() != null);

        public void Select()
        {
            IsSelected = true;
        }

        public override void SetModel(StatPage model)
        {
            Model = model;
            Title = model.Name;
            StatPageItems = new ObservableCollection<StatPageItemViewModel>();
            // Loading pushes no undo steps, as in the popup that loads its pages.
            model.StatPageItems.ForEach(x => AttachItem(StatPageItems.Count, CreateItem(x)));
            UpdateItemsArea();
        }

        public override StatPage GetModel(StatPage model)
        {
            model.Name = Title;
            model.StatPageItems = StatPageItems.Select(x => x.GetModel()).ToList();
            return model;
        }

        /// <summary>
        /// The view model of a saved item: tables get the item that spreads its resizing over the
        /// cells.
        /// </summary>
        public StatPageItemViewModel CreateItem(StatPageItem item)
        {
            if (item.Content is StatsTable table)
                return new StatsTablePageItemViewModel(item, new StatsTableViewModel(table, UndoRedoManager, null), UndoRedoManager, this);

            return new StatPageItemViewModel(item, EditorFactory.GetViewModel<StatPageViewModel>(item.Content, UndoRedoManager, null), UndoRedoManager, this);
        }

        /// <summary>
        /// Adds an item at the end; select makes it the selected item. Undo removes it.
        /// </summary>
        public StatPageItemViewModel AddItem(StatPageItemViewModel item, bool select)
        {
            InsertItem(StatPageItems.Count, item);
            if (select)
                item.IsSelected = true;
            return item;
        }

        public void InsertItem(int index, StatPageItemViewModel item)
        {
            UndoRedoManager.Push(x => x.RemoveItem(item), this, nameof(InsertItem));
            AttachItem(index, item);
            UpdateItemsArea();
        }

        public void RemoveItem(StatPageItemViewModel item)
        {
            int index = StatPageItems.IndexOf(item);
            if (index < 0)
                return;

            UndoRedoManager.Push(x => x.InsertItem(index, item), this, nameof(RemoveItem));
            StatPageItems.RemoveAt(index);
            item.Selected -= OnItemSelected;
            item.IsSelected = false;
            if (FocusedStatsTable != null && item.Content == FocusedStatsTable)
                FocusedStatsTable = null;
            UpdateItemsArea();
        }

        /// <summary>
        /// A new table of the given size at the top left of the page, selected.
        /// </summary>
        public void AddTable(int columns, int rows)
        {
            var table = new StatsTable { ColumnCount = columns, RowCount = 0, Cells = new List<StatsTableCell>() };
            table.AddRows(rows);
            Size size = StatsTableViewModel.GetEstimatedTableSize(columns, rows);
            var item = new StatPageItem { Content = table, Bounds = new Rect(NewItemPosition, size) };
            using (new UndoTransaction(UndoRedoManager, "AddTable"))
            {
                AddItem(CreateItem(item), true);
            }

            LogSessions.UserActions.LogMessage($"User added a table {columns}x{rows}");
        }

        public void UpdateItemsArea()
        {
            double right = 0, bottom = 0;
            foreach (StatPageItemViewModel item in StatPageItems)
            {
                right = Math.Max(right, item.Bounds.X + (double.IsNaN(item.Bounds.Width) ? 0 : item.Bounds.Width));
                bottom = Math.Max(bottom, item.Bounds.Y + (double.IsNaN(item.Bounds.Height) ? 0 : item.Bounds.Height));
            }

            ItemsArea = new Size(right, bottom);
        }

        public IEnumerable<object> GetChildren()
        {
            return StatPageItems;
        }

        public IEnumerable<int> GetFilterIds()
        {
            return GetAllFilterContainers().Select(x => x.FilterId);
        }

        public IEnumerable<IFilterContainer> GetAllFilterContainers()
        {
            foreach (StatPageItemViewModel item in StatPageItems)
            {
                if (item.Content is IMultipleFiltersContainer container)
                {
                    foreach (IFilterContainer filterContainer in container.GetAllFilterContainers())
                        yield return filterContainer;
                }
                else if (item.Content is IFilterContainer filterContainer)
                {
                    yield return filterContainer;
                }
            }
        }

        public ViewModelBase MassClone(MassCloneDialogResult dialogResult, object parent, MassCloneHelper massCloneHelper)
        {
            var page = new StatPageViewModel(new StatPage { Name = Title }, new UndoRedoManager(), parent as PopupViewModel);
            StatPageItems
                .Select(x => (StatPageItemViewModel)x.MassClone(dialogResult, page, massCloneHelper))
                .ForEach(x => page.AddItem(x, false));
            return page;
        }

        public override string ToString()
        {
            return Title;
        }

        private void AttachItem(int index, StatPageItemViewModel item)
        {
            StatPageItems.Insert(index, item);
            item.Parent = this;
            item.Selected += OnItemSelected;
        }

        private void AddContent(ProtoObject content, Size size)
        {
            var item = new StatPageItem { Content = content, Bounds = new Rect(NewItemPosition, size) };
            using (new UndoTransaction(UndoRedoManager, "AddItem"))
            {
                AddItem(CreateItem(item), true);
            }
        }

        /// <summary>
        /// One item selected at a time: the others are unselected, and a table item becomes the
        /// table the keys act on.
        /// </summary>
        private void OnItemSelected(StatPageItemViewModel item)
        {
            StatPageItems.Where(x => x != item && x.IsSelected).ToList().ForEach(x => x.IsSelected = false);
            if (item.Content is StatsTableViewModel table)
                FocusedStatsTable = table;
        }

        private void DeleteSelectedItemsExecute()
        {
            using (new UndoTransaction(UndoRedoManager, "DeleteSelectedItems"))
            {
                SelectedItems.ToList().ForEach(RemoveItem);
            }
        }

        private void PastePageItemExecute()
        {
            using (new UndoTransaction(UndoRedoManager, "PastePageItem"))
            {
                foreach (StatPageItemViewModel copied in ZenreVex.Common.Buffer.GetData<List<StatPageItemViewModel>>())
                {
                    StatPageItem model = copied.GetModel(new StatPageItem()).CloneByProto();
                    // The copy is put a little aside, so it doesn't hide the copied item.
                    Rect bounds = model.Bounds;
                    model.Bounds = new Rect(bounds.X + 10, bounds.Y + 10, bounds.Width, bounds.Height);
                    AddItem(CreateItem(model), true);
                }
            }
        }
    }
}
