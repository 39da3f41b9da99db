using System.Collections.Generic;

namespace ZenreVex.Model.Interfaces
{
    /// <summary>
    /// Something whose showing depends on filters (the display conditions' filters to hit or to
    /// exclude).
    /// </summary>
    public interface IHasDisplayFilters
    {
        IEnumerable<int> GetDisplayFiltersIds();
    }
}
