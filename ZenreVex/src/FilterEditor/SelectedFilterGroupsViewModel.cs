using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// The groups chosen for a list (a filter's diagram groups, a street's board groups): a group
    /// is added from the available ones once; adding and removing are undo steps.
    /// </summary>
    public class SelectedFilterGroupsViewModel : ListViewModel<FilterGroup, FilterGroupViewModel>
    {
        public SelectedFilterGroupsViewModel(List<FilterGroup> groups, UndoRedoManager undoRedoManager, Func<FilterGroup, FilterGroupViewModel> createViewModel)
            : base(groups, undoRedoManager, createViewModel)
        {
        }

        public ICommand AddGroupCommand => new RelayCommand<FilterGroupViewModel>(x => AddGroup(x.Model), x => x != null && !Contains(x.Model));

        public bool Contains(FilterGroup group)
        {
            return Items.Any(x => x.Model.Id == group.Id);
        }

        public void AddGroup(FilterGroup group)
        {
            if (!Contains(group))
                AddItem(CreateViewModelInstance(group));
        }
    }
}
