using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Hud.FilterToolTip;
using ZenreVex.Model;

namespace ZenreVex.Import
{
    /// <summary>
    /// One checker per filter, made on first use and then shared.
    /// </summary>
    public class FilterCheckProxyProvider
    {
        private readonly Dictionary<int, FilterCheckProxy> _proxies = new Dictionary<int, FilterCheckProxy>();

        /// <summary>
        /// The checker of the filter with the id; null when there is no such filter.
        /// </summary>
        public FilterCheckProxy GetProxyReference(int filterId)
        {
            lock (_proxies)
            {
                if (!_proxies.TryGetValue(filterId, out FilterCheckProxy proxy))
                {
                    Filter filter = filterId.GetEntity<Filter>();
                    proxy = filter == null ? null : new FilterCheckProxyConverter().Convert(filter);
                    _proxies[filterId] = proxy;
                }

                return proxy;
            }
        }
    }
}
