using System.Collections.Generic;
using System.Linq;
using ZenreVex.Telemetry;

namespace ZenreVex.Hud
{
    /// <summary>Telemetry of the tables the HUD was shown on during this run.</summary>
    public static class HudTelemetry
    {
        public static readonly List<PlayedTableData> PlayedTables = new List<PlayedTableData>();

        public static IDictionary<string, string> GetProperties()
        {
            List<PlayedTableData> tables;
            lock (PlayedTables)
                tables = PlayedTables.ToList();

            var result = new Dictionary<string, string>();
            if (tables.Count == 0)
                return result;

            // The number of tables open at the moment each table was opened.
            var openCounts = tables.Select(t => tables.Count(x => x.WasOpened(t.OpenedDate))).ToList();
            result[TeleMetrics.MaxTablesCount] = openCounts.Max().ToString();
            result[TeleMetrics.MostOftenTablesCount] = openCounts.GroupBy(x => x).OrderByDescending(g => g.Count()).First().Key.ToString();
            result[TeleMetrics.MainRoom] = tables.Where(x => x.TelemetryData != null).GroupBy(x => x.TelemetryData.Room)
                .OrderByDescending(g => g.Count()).Select(g => g.Key.ToString()).FirstOrDefault() ?? "";
            return result;
        }
    }
}
