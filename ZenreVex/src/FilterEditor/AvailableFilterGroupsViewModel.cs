/*
 * Lists filter groups through the multi-entity list base, wrapping each FilterGroup in a
 * FilterGroupViewModel, and passes null as the base's second argument.
 */
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
	public class AvailableFilterGroupsViewModel : MultiEntityListViewModel<FilterGroup, FilterGroupViewModel>
    {
	    public AvailableFilterGroupsViewModel(UndoRedoManager undoRedoManager) : base(undoRedoManager, null)
	    {
	    }
	}
}
