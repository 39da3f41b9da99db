using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A hand read back from the database with the filter group it hit.
    /// </summary>
    public class HandGrouped
    {
        public Hand Hand;

        public FilterGroup Group;
    }
}
