using ZenreVex.Model;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A hand's database id with the filter group it hit.
    /// </summary>
    public class HandIdGrouped
    {
        public int HandId;

        public FilterGroup Group;
    }
}
