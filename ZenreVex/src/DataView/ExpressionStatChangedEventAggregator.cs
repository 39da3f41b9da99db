/*
 * Turns a filter-data change into data-changed notifications, one for each expression stat whose
 * expression uses any changed filter id, reported under that stat's id.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using Common.Mediator;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class ExpressionStatChangedEventAggregator : PlayerDataEventAggregator
    {
        /// <summary>
        /// Static and shared by all instances; the static constructor fills it once from Workflow.
        /// </summary>
        private static Repository<ExpressionStat> _expressionStats;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPsdChanged(PsdChangedEventArgs e)
        {
            // A stat with FiltersIds {3, 7} is notified when ChangedFiltersIds contains 7; a stat
            // with no filter ids never is.
            _expressionStats.ListObjects
                .Where(x => x.Expression.FiltersIds.Any(y => e.ChangedFiltersIds.Contains(y)))
                .ForEach(x => OnDataChanged(e.Player, x.Id, e.GameType));

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ExpressionStatChangedEventAggregator()
        {
            _expressionStats = Workflow.Get<Repository<ExpressionStat>>();
        }
    }
}
