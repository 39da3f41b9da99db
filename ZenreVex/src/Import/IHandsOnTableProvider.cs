using System.Collections.Generic;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    /// <summary>
    /// The hands played lately at a poker client's table, latest first.
    /// </summary>
    public interface IHandsOnTableProvider
    {
        /// <summary>
        /// Null when none is known.
        /// </summary>
        List<Hand> GetLastHandsOnTable(nint tableHwnd);

        bool HasHandsOnTable(nint tableHwnd);
    }
}
