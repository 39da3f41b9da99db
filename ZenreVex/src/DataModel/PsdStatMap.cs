using System.Collections.Generic;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A player's stats by filter id, as an expression stat reads them.
    /// </summary>
    public class PsdStatMap
    {
        public Dictionary<int, StatData> Data;
    }
}
