using System.Runtime.CompilerServices;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Tells which stats tables are preflop charts (see PreflopChartsDetectionHelper), keeping
    /// the answer for each table, since a table does not change while it is shown.
    /// </summary>
    public class PreflopChartsDetectionManager
    {
        private readonly ConditionalWeakTable<StatsTable, object> charts = new ConditionalWeakTable<StatsTable, object>();
        private static readonly object Yes = new object();
        private static readonly object No = new object();

        public bool IsPreflopChart(StatsTable statsTable)
        {
            return charts.GetValue(statsTable, x => PreflopChartsDetectionHelper.DetectPreflopChart(x) ? Yes : No) == Yes;
        }
    }
}
