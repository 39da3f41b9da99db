using System;
using System.Collections.Generic;
using ZenreVex.Import.Entities;

namespace ZenreVex.Import
{
    /// <summary>
    /// The stored hands whose stats are not built yet.
    /// </summary>
    public interface IUnbuiltHandsProvider
    {
        IEnumerable<HandHistoryFromDb> GetUnbuiltHands();

        IEnumerable<HandHistoryFromDb> GetUnbuiltHands(DateTime minDatePlayed);

        int GetUnbuiltHandsCount();

        int GetUnbuiltHandsCount(DateTime minDatePlayed);

        bool HasBuiltHands();

        bool HasUnbuiltHands();
    }
}
