using System.Collections.Generic;
using Common;
using Common.EditMultiEntityDialog;
using ZenreVex.Model;

namespace ZenreVex.Common.RoomsDialog
{
    /// <summary>
    /// A list of chosen filters; adding one lets the user find an existing filter.
    /// </summary>
    public class FiltersListViewModel : ListViewModel<Filter, MultiEntityViewModel<Filter>>
    {
        public FiltersListViewModel(List<Filter> filters) : base(filters)
        {
        }

        public override void OnAddNewItemExecute()
        {
            Filter filter = Workflow.Get<IMultiEntityDialogService>()?.ShowSearchDialog<Filter>();
            if (filter != null)
                AddItem(CreateViewModelInstance(filter));
        }
    }
}
