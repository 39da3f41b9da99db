using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using ZenreVex.Common.SearchDialog;
using ZenreVex.Common.UndoRedo.Zenmenia;
using Common;
using ZenreVex.Config;
using Newtonsoft.Json;

namespace ZenreVex.Common
{
    public partial class RootFolder : FolderTreeItem, global::Common.IParentWindowClosingObserver, ISelectionScope, IUndoRedoScope
    {
        /// <summary>
        /// Backing field for SelectedItem; it holds the item most recently passed to Select and is
        /// not reset by Unselect or ClearSelection.
        /// </summary>
        private object _selectedItem;
        private SearchBoxViewModel _searchBox;
        private ICommand _cutSelectionCommand;
        private RelayCommand<FolderTreeItem> _createFolderCommand;
        private ICommand _deleteSelectionCommand;
        private ICommand _undoCommand;
        private ICommand _redoCommand;

        /// <summary>
        /// Items currently flagged as selected: Select adds without duplicates, Unselect removes,
        /// and ClearSelection resets each flag before emptying the list.
        /// </summary>
        private List<ITreeItem> _selectedList;
        /// <summary>
        /// Anchor for Shift range selection, set only by a plain click, so Ctrl clicks and Shift
        /// ranges keep the earlier anchor.
        /// </summary>
        private ITreeItem _shiftSelectionFirstItem;

        #region Properties

        [CompareIgnore]
        public UndoRedoManager UndoRedoManager {get; set;}

        [CompareIgnore]
        public ITreeObserver Observer {get; set; }

        /// <summary>
        /// Raised by the SelectedItem setter, and only when the assigned value differs from the
        /// current one.
        /// </summary>
        public event Action<object> SelectedItemChanged;

        [CompareIgnore]
        public FolderTreeItem SelectedFolder
        {
            // Returns the selected item itself when it is a folder, otherwise the parent folder of
            // the selected tree item, or null when the selection does not convert to an ITreeItem.
            get
            {
                var folder = SelectedItem as FolderTreeItem;
                if (folder == null)
                {
                    var selectedTreeItem = SelectedItem.Cast<ITreeItem>();
                    if (selectedTreeItem == null)
                        return null;
                    folder = selectedTreeItem.ParentFolder;
                }
                return folder;
            }
        }

        [CompareIgnore]
        public object SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            // The change event fires only on a new value, but the property change notification is
            // raised on every assignment, even when the value is the same.
            set
            {
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    SelectedItemChanged(value);
                }
                RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        public SearchBoxViewModel SearchBox
        {
            get { return _searchBox; }
            set
            {
                _searchBox = value;
                RaisePropertyChanged("SearchBox");
            }
        }
        #endregion Properties

        /// <summary>
        /// The root path is Directories.Root joined directly to FolderName with no separator added,
        /// and GetPartialPath returns the same string for the root.
        /// </summary>
        public override string GetFullPath()
        {
            return Directories.Root + FolderName;
        }

        public override string GetPartialPath()
        {
            return GetFullPath();
        }


        public ICommand CutSelectionCommand
        {
            get { return _cutSelectionCommand; }
            set { _cutSelectionCommand = value; }
        }

        public RelayCommand<FolderTreeItem> CreateFolderCommand
        {
            get { return _createFolderCommand; }
            set { _createFolderCommand = value; }
        }

        public ICommand DeleteSelectionCommand
        {
            get { return _deleteSelectionCommand; }
            set { _deleteSelectionCommand = value; }
        }

        public ICommand UndoCommand
        {
            get { return _undoCommand; }
            set { _undoCommand = value; }
        }

        public ICommand RedoCommand
        {
            get { return _redoCommand; }
            set { _redoCommand = value; }
        }

        /// <summary>
        /// Must run after UndoRedoManager is assigned: the Undo and Redo method groups bind to the
        /// manager instance present at this call, while the can-execute checks read the property
        /// each time.
        /// </summary>
        public void InitCommands()
        {
            CutSelectionCommand = new RelayCommand(CutSelectionExecute, CutSelectionCanExecute);
            CreateFolderCommand = new RelayCommand<FolderTreeItem>(CreateFolderExecute);
            DeleteSelectionCommand = new RelayCommand(DeleteSelectionExecute);
            UndoCommand = new RelayCommand(UndoRedoManager.Undo, UndoCanExecute);
            RedoCommand = new RelayCommand(UndoRedoManager.Redo, RedoCanExecute);
        }

        public virtual void DeleteSelectionExecute()
        {
            // All removals share one UndoTransaction that closes at the end of the using block;
            // ToList snapshots the selection so items leave their folders only after it is fully
            // gathered, and OnDeleted runs while ParentFolder is still set.
            using (UndoTransaction transaction = new UndoTransaction(UndoRedoManager, "DeleteSelectionExecute"))
            {
                GetAllVisibileSelection().ToList().ForEach(x =>
                {
                    x.OnDeleted();
                    x.ParentFolder.RemoveItem(x, true);
                });
            }
        }

        private void CreateFolderExecute(FolderTreeItem parentFolder)
        {
            using (UndoTransaction transaction = new UndoTransaction(UndoRedoManager, "CreateFolderExecute"))
            {
                // Target folder falls back from the argument to the selected folder to the root
                // itself.
                parentFolder = parentFolder ?? SelectedFolder ?? this;
                // The new name starts from "new folder" and is made unique against the names of
                // the parent's existing child folders.
                var newFolder = new FolderTreeItem(
                    UniqueNameHelper.CreateNewName("new folder",
                    parentFolder.GetChildFolders().Select(x => x.FolderName).ToList()), parentFolder,
                    UndoRedoManager, Observer);

                 parentFolder.AddItem(newFolder, true);

                // The observer is told only after the folder is added; the parent is then expanded
                // and the new folder opened for renaming.
                Observer.OnFolderCreated(newFolder);
                parentFolder.IsExpanded = true;
                newFolder.IsInEditMode = true;
            }
        }

        private bool CutSelectionCanExecute()
        {
            // Uses the search-mode selection while searching, the same choice CutSelectionExecute
            // makes, so the items checked here are the items put in the buffer.
            return FolderTreeItem.CanMoveItems(SearchBox.IsSearching ? GetAllVisibleSelectionInSearchMode().ToList() : GetAllVisibileSelection().ToList());
        }

        private void CutSelectionExecute()
        {
            Buffer.SetData(SearchBox.IsSearching ? GetAllVisibleSelectionInSearchMode().ToList() : GetAllVisibileSelection().ToList());
        }

        /// <summary>
        /// The root supplies no drag data.
        /// </summary>
        public override object GetDragData()
        {
            return null;
        }

        public void OnSelectionInitiated(SelectionInitiatedArgs e)
        {
            //find the target item
            ITreeItem source = e.Source.Cast<ITreeItem>();

            // Ctrl toggles a single item and leaves the Shift anchor unchanged.
            if (e.IsControlPressed)//add to list
            {
                if (source.IsSelected)
                    Unselect(source);
                else
                    Select(source);
            }

            else if (e.IsShiftPressed && _shiftSelectionFirstItem != null)// add to and from
            {
                //select style
                bool startAdd = false;
                bool stopAdd = false;

                // Walks the sorted visible items and selects from whichever end comes first. With
                // A,B,C,D,E, anchor B and a click on D, it skips A, selects B, C and D, then
                // stops. If anchor and click are the same item, only it is selected. The earlier
                // selection is kept.
                foreach (ITreeItem item in GetAllVisibleChildrenSorted())
                {
                    //item is one of end items
                    if (item == _shiftSelectionFirstItem) startAdd = true;
                    if (item == source) stopAdd = true;
                    //select everything from the first reached end item on
                    if (startAdd || stopAdd)
                    {
                        Select(item);
                        //both end items reached
                        if (startAdd & stopAdd) break;
                    }
                }
            }

            else if (e.IsRightButtonPressed && source.IsSelected)
            {
                // people can want to drag more than 1 file
                return;
            }

            else //make selection single
            {
                // A plain click replaces the selection and makes the clicked item the new Shift
                // anchor.
                ClearSelection();
                _shiftSelectionFirstItem = source;
                Select(source);
            }
        }

        public void Select(ITreeItem item)
        {
            // Also makes the item the SelectedItem, so the last item selected in a range becomes
            // the current one.
            _selectedList.AddIfNotContains(item);
            item.IsSelected = true;
            SelectedItem = item;
        }

        public void Unselect(ITreeItem item)
        {
            // SelectedItem is left as it was, so it may still point to the item just unselected.
            _selectedList.RemoveIfExists(item);
            item.IsSelected = false;
           
        }

        public void ClearSelection()
        {
            // Only the list and the item flags are reset; SelectedItem and the Shift anchor keep
            // their values.
            _selectedList.ForEach(x => x.IsSelected = false);
            _selectedList.Clear();
        }

        /// <summary>
        /// Empty virtual hook that subclasses can override to react when the parent window closes.
        /// </summary>
        public virtual void OnParentWindowClosing()
        {
        }

        #region Can Execute Methods
        /// <summary>
        /// Asks the manager on each query, so the commands follow the current undo and redo
        /// history.
        /// </summary>
        private bool UndoCanExecute()
        {
            return UndoRedoManager.HasUndoOperations;
        }
      
        private bool RedoCanExecute()
        {
            return UndoRedoManager.HasRedoOperations;
        }
        #endregion Can Execute Methods
    }

   
}
