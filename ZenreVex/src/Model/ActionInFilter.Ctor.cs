using ZenreVex.Poker;

namespace ZenreVex.Model
{
    partial class ActionInFilter
    {
        /// <summary>
        /// An open condition on any seat, for loading saved filters and for converters that fill
        /// the fields one by one.
        /// </summary>
        public ActionInFilter() : this(default(ActionTypes), false)
        {
        }
    }
}
