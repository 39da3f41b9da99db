using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using ZenreVex.Common.SearchDialog;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common
{
    /// <summary>
    /// A folder of an entity tree: subfolders and entity items. Adding and removing items can be
    /// recorded by the tree's undo manager. The tree is shown with folders before items, each
    /// sorted by name, and a folder's content only while it is expanded.
    /// </summary>
    public class FolderTreeItem : ObservableObject, ITreeItem, IDragSource, ISearchableFolder, ISearchableItemsProvider
    {
        protected readonly UndoRedoManager TreeUndoRedoManager;
        protected readonly ITreeObserver TreeObserver;

        private string _folderName;
        private bool _isExpanded;
        private bool _isInEditMode;
        private bool _isSelected;
        private bool _hitsSearchCriteria;
        private int _searchPriority = int.MaxValue;
        private bool _hasSearchHitedItems;

        public FolderTreeItem(string folderName, FolderTreeItem parentFolder, UndoRedoManager undoRedoManager, ITreeObserver observer)
        {
            _folderName = folderName;
            ParentFolder = parentFolder;
            TreeUndoRedoManager = undoRedoManager;
            TreeObserver = observer;
        }

        public ObservableCollection<ITreeItem> Items { get; } = new ObservableCollection<ITreeItem>();

        public FolderTreeItem ParentFolder { get; set; }

        public string FolderName
        {
            get => _folderName;
            set
            {
                _folderName = value;
                RaisePropertyChanged(nameof(FolderName));
            }
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                RaisePropertyChanged(nameof(IsExpanded));
            }
        }

        /// <summary>
        /// The name is being edited in place.
        /// </summary>
        public bool IsInEditMode
        {
            get => _isInEditMode;
            set
            {
                _isInEditMode = value;
                RaisePropertyChanged(nameof(IsInEditMode));
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public string SearchableText => FolderName;

        public bool HitsSearchCriteria
        {
            get => _hitsSearchCriteria;
            set
            {
                _hitsSearchCriteria = value;
                RaisePropertyChanged(nameof(HitsSearchCriteria));
            }
        }

        public int SearchPriority
        {
            get => _searchPriority;
            set => _searchPriority = value;
        }

        public bool HasSearchHitedItems
        {
            get => _hasSearchHitedItems;
            set
            {
                _hasSearchHitedItems = value;
                RaisePropertyChanged(nameof(HasSearchHitedItems));
            }
        }

        public virtual string GetFullPath()
        {
            return ParentFolder.GetFullPath() + "\\" + FolderName;
        }

        public virtual string GetPartialPath()
        {
            return ParentFolder.GetPartialPath() + "\\" + FolderName;
        }

        public List<FolderTreeItem> GetChildFolders()
        {
            return Items.OfType<FolderTreeItem>().ToList();
        }

        /// <summary>
        /// Puts the item into this folder; with isUndoable its removal is the undo step.
        /// </summary>
        public void AddItem(ITreeItem item, bool isUndoable)
        {
            InsertItem(Items.Count, item, isUndoable);
        }

        public void InsertItem(int index, ITreeItem item, bool isUndoable)
        {
            Items.Insert(Math.Min(index, Items.Count), item);
            item.ParentFolder = this;
            if (isUndoable)
                TreeUndoRedoManager.Push(x => x.RemoveItem(item, true), this, nameof(AddItem));
        }

        /// <summary>
        /// Takes the item out of this folder; with isUndoable putting it back is the undo step.
        /// </summary>
        public void RemoveItem(ITreeItem item, bool isUndoable)
        {
            int index = Items.IndexOf(item);
            if (index < 0)
                return;

            Items.RemoveAt(index);
            if (isUndoable)
                TreeUndoRedoManager.Push(x => x.InsertItem(index, item, true), this, nameof(RemoveItem));
        }

        /// <summary>
        /// Dragging any item of the tree drags the tree's visible selection.
        /// </summary>
        public virtual object GetDragData()
        {
            var selection = GetRoot().GetAllVisibileSelection();
            return selection.Count > 0 ? selection : null;
        }

        /// <summary>
        /// Deleting a folder deletes what it holds.
        /// </summary>
        public virtual void OnDeleted()
        {
            Items.ToList().ForEach(x => x.OnDeleted());
        }

        /// <summary>
        /// The items shown under this folder, top to bottom: folders before items, each sorted by
        /// name, with the content of each expanded folder right after it.
        /// </summary>
        public IEnumerable<ITreeItem> GetAllVisibleChildrenSorted()
        {
            foreach (ITreeItem item in GetSortedItems())
            {
                yield return item;

                if (item is FolderTreeItem folder && folder.IsExpanded)
                {
                    foreach (ITreeItem child in folder.GetAllVisibleChildrenSorted())
                        yield return child;
                }
            }
        }

        public List<ITreeItem> GetAllVisibileSelection()
        {
            return GetAllVisibleChildrenSorted().Where(x => x.IsSelected).ToList();
        }

        /// <summary>
        /// While searching, the tree shows the items that hit, wherever they are.
        /// </summary>
        public List<ITreeItem> GetAllVisibleSelectionInSearchMode()
        {
            return GetAllChildren().Where(x => x.IsSelected && x.HitsSearchCriteria).ToList();
        }

        /// <summary>
        /// Items can be moved when there are some and none is a tree's root.
        /// </summary>
        public static bool CanMoveItems(List<ITreeItem> items)
        {
            return items.Count > 0 && items.All(x => x.ParentFolder != null);
        }

        public IEnumerable<ISearchableFolder> GetChildSearhableFolders()
        {
            return GetChildFolders();
        }

        public List<ISearchableItem> GetChildSearchableItems()
        {
            return Items.Where(x => !(x is FolderTreeItem)).Cast<ISearchableItem>().ToList();
        }

        /// <summary>
        /// The entity items of this folder and of all folders under it.
        /// </summary>
        public IEnumerable<ISearchableItem> GetSearchableItems()
        {
            return GetAllChildren().Where(x => !(x is FolderTreeItem));
        }

        private IEnumerable<ITreeItem> GetSortedItems()
        {
            return Items.OfType<FolderTreeItem>().OrderBy(x => x.FolderName, StringComparer.CurrentCultureIgnoreCase).Cast<ITreeItem>()
                .Concat(Items.Where(x => !(x is FolderTreeItem)).OrderBy(x => x.SearchableText, StringComparer.CurrentCultureIgnoreCase));
        }

        private IEnumerable<ITreeItem> GetAllChildren()
        {
            foreach (ITreeItem item in Items)
            {
                yield return item;

                if (item is FolderTreeItem folder)
                {
                    foreach (ITreeItem child in folder.GetAllChildren())
                        yield return child;
                }
            }
        }

        private FolderTreeItem GetRoot()
        {
            return ParentFolder == null ? this : ParentFolder.GetRoot();
        }
    }
}
