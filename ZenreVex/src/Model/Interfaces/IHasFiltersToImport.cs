using System.Collections.Generic;

namespace ZenreVex.Model.Interfaces
{
    /// <summary>
    /// Something that shows or needs the stats of filters, so those filters must come along when
    /// it is imported or exported. With includeAssignedPopups the filters of popups opened from it
    /// are included.
    /// </summary>
    public interface IHasFiltersToImport
    {
        IEnumerable<int> GetFiltersToImport(bool includeAssignedPopups = true);
    }
}
