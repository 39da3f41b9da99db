using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Import
{
    /// <summary>
    /// The user's filters made ready for building stats: each under the filters it is a subfilter
    /// of.
    /// </summary>
    public class PreparedFiltersRepository
    {
        /// <summary>
        /// The graph of the filters as they are now.
        /// </summary>
        public FiltersGraph GetFiltersGraph()
        {
            Repository<Filter> filters = Workflow.Get<Repository<Filter>>();
            return new FiltersGraphBuilder(filters?.ListObjects.ToList() ?? new System.Collections.Generic.List<Filter>()).BuildGraph();
        }
    }
}
