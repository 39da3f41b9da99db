using Common;
using ZenreVex.Import;
using ZenreVex.Model;

namespace ZenreVex.Hud.FilterToolTip
{
    /// <summary>
    /// Makes the checker of a filter, to tell how a player's hand met it.
    /// </summary>
    public class FilterCheckProxyConverter : IConverter<Filter, FilterCheckProxy>
    {
        public FilterCheckProxy Convert(Filter filter)
        {
            return new FilterCheckProxy(filter);
        }
    }
}
