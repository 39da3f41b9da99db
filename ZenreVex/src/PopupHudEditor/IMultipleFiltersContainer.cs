using System.Collections.Generic;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A part of a popup that shows filters: mass clone offers their ids, and the preview looks
    /// for custom filters among them.
    /// </summary>
    public interface IMultipleFiltersContainer
    {
        IEnumerable<int> GetFilterIds();

        IEnumerable<IFilterContainer> GetAllFilterContainers();
    }
}
