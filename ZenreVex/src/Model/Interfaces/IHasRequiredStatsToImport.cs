using System.Collections.Generic;

namespace ZenreVex.Model.Interfaces
{
    /// <summary>
    /// Something that needs the built-in stats of RequiredStats besides its own filters.
    /// </summary>
    public interface IHasRequiredStatsToImport
    {
        IEnumerable<RequiredStats> GetRequiredStatsToImport();
    }
}
