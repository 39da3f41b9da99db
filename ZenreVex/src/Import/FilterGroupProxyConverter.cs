/*
 * Builds a FilterGroupProxy that keeps the FilterGroup itself, copies its ShortId, and resolves a
 * check proxy reference for its FilterId through the FilterCheckProxyProvider obtained from
 * Workflow.
 */
using System;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Import
{
    /// <summary>
    /// Converts filter group to FilterGroupProxy
    /// </summary>
    public class FilterGroupProxyConverter : IConverter<FilterGroup, FilterGroupProxy>
    {
        #region Public methods

        /// <summary>
        /// Converts filter group to FilterGroupProxy
        /// </summary>
        /// <param name="filterGroup">Filter group to convert</param>
        public FilterGroupProxy Convert(FilterGroup filterGroup)
        {
            // Null input fails at once, before any provider lookup.
            if (filterGroup == null)
            {
                throw new ArgumentNullException(nameof(filterGroup));
            }

            // The provider is fetched from Workflow on every conversion rather than held in a
            // field.
            FilterCheckProxyProvider filterCheckProxyProvider = Workflow.Get<FilterCheckProxyProvider>();

            FilterGroupProxy fgp = new FilterGroupProxy
            {
                FilterGroup        = filterGroup,
                ShortId            = filterGroup.ShortId,
                FilterCheckProxy = filterCheckProxyProvider.GetProxyReference(filterGroup.FilterId)
            };

            return fgp;
        }

        #endregion
    }
}
