/*
 * Keeps a filter's two lists of group ids as two editable lists of groups that share the tab's
 * undo manager. SetModel turns the ids into saved groups, and GetModel writes the ids of the
 * groups still listed back to the filter. The groups to choose from are made on first read with
 * the same manager.
 */
using System;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Tab of the hand groups of a filter's postflop diagram and the board groups its stat is
    /// split by, chosen among the saved groups.
    /// </summary>
    public class FilterGroupsTabViewModel : ViewModelBase<Filter>, ISelectable, IUndoRedoScope
    {
        private bool _isSelected;

        public event Action<FilterGroupsTabViewModel> Selected;

        /// <summary>
        /// UndoRedoManager is set before SetModel, since both lists are made with it.
        /// </summary>
        public FilterGroupsTabViewModel(Filter model, UndoRedoManager undoRedoManager, object parent) : base(model, false, parent)
        {
            UndoRedoManager = undoRedoManager;
            SetModel(model);
        }

        public UndoRedoManager UndoRedoManager { get; }

        /// <summary>
        /// The saved groups to choose from, read when first shown.
        /// </summary>
        public AvailableFilterGroupsViewModel AvailableGroups => _availableGroups ?? (_availableGroups = new AvailableFilterGroupsViewModel(UndoRedoManager));

        /// <summary>
        /// Null until AvailableGroups is first read.
        /// </summary>
        private AvailableFilterGroupsViewModel _availableGroups;

        public SelectedFilterGroupsViewModel Groups { get; private set; }

        public SelectedFilterGroupsViewModel BoardGroups { get; private set; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Selected fires only when the value goes from false to true; setting true while
                // already selected raises only the property change.
                bool selected = !_isSelected && value;
                _isSelected = value;
                if (selected)
                    Selected?.Invoke(this);
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Ids of groups that are gone are dropped.
        /// </summary>
        public override void SetModel(Filter model)
        {
            // A null list of ids gives an empty list, and ids with no saved group are skipped: ids
            // 3 and 7 with group 7 deleted give one group.
            Groups = new SelectedFilterGroupsViewModel((model.GroupsIds ?? new System.Collections.Generic.List<int>()).GetEntities<FilterGroup>().NotNull().ToList(), UndoRedoManager, x => new FilterGroupViewModel(x));
            BoardGroups = new SelectedFilterGroupsViewModel((model.BoardGroupsIds ?? new System.Collections.Generic.List<int>()).GetEntities<FilterGroup>().NotNull().ToList(), UndoRedoManager, x => new FilterGroupViewModel(x));
            RaisePropertyChanged(nameof(Groups));
            RaisePropertyChanged(nameof(BoardGroups));
        }

        public override Filter GetModel(Filter model)
        {
            // Ids are written in list order, so groups dropped on load leave the filter at its
            // next save.
            model.GroupsIds = Groups.Items.Select(x => x.Model.Id).ToList();
            model.BoardGroupsIds = BoardGroups.Items.Select(x => x.Model.Id).ToList();
            return model;
        }
    }
}
