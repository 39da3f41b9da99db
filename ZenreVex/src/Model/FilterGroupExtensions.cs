using System.Linq;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    public static class FilterGroupExtensions
    {
        /// <summary>
        /// The id of the filter group that statistics store by this ShortId; 0 when there is none.
        /// </summary>
        public static int GetFilterGroupLongId(this int shortId)
        {
            return Workflow.Get<Repository<FilterGroup>>()?.ListObjects.FirstOrDefault(x => x.ShortId == shortId)?.Id ?? 0;
        }
    }
}
