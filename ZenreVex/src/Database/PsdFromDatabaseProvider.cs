/*
 * Loads a player's statistics by fetching every stored pdi blob for a nickname and room, then
 * deserializing each with protobuf and merging them into one PlayerStatisticsData. The instance
 * method runs the query, times it and logs size and throughput. The static overload does the
 * merging, so it can also take blobs from any other source.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using Npgsql;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ZenreVex.Database
{
    public class PsdFromDatabaseProvider : IPlayerStatisticsDataProvider
    {
        /// <summary>
        /// When true, report data from the rows is neither gathered nor attached to the merged
        /// result.
        /// </summary>
        public bool IgnoreReportData;

        /// <summary>
        /// Optional protobuf type model, forwarded to Deserialize for every blob.
        /// </summary>
        public RuntimeTypeModel PsdProtoModel;

        public PlayerStatisticsData GetPsd(Poker.NicknameRoom player)
        {            
            LogSessions.Database.EnterMethod($"PsdFromDatabaseProvider.FindPsd({player})");

            var sw = Stopwatch.StartNew();
            int bytesCount;
            // Each returned row's first column becomes one array element, so a player with several
            // stored rows yields several blobs to merge.
            var result = GetPsd(QueryExtensions.ExecuteQuery(($"select pdi from player_pdi where nickname = '{PgDatabaseHelper.ReplacePgChars(player.Nickname)}' and room_id={(int) player.Room}"), (NpgsqlDataReader dr) => dr[0]).ToArray(), out bytesCount, IgnoreReportData, PsdProtoModel);
            sw.Stop();

            LogSessions.Database.LogMessage($"Loading {bytesCount} bytes for {sw.Elapsed}");

            LogSessions.Database.LeaveMethod($"PsdFromDatabaseProvider.FindPsd({player})");

            // Throughput is recorded only when bytes were read; 2,000,000 bytes in 0.5 seconds
            // gives 2 / 0.5 = 4 MB per second.
            if (bytesCount > 0)
                LogSessions.Database.WatchDouble("Psd load speed mb/sec", bytesCount / 1000000.0 / sw.Elapsed.TotalSeconds);

            return result;
        }

        /// <summary>
        /// Returns null and leaves bytesCount at 0 when the array is empty.
        /// </summary>
        public static PlayerStatisticsData GetPsd(object[] pdiArray, out int bytesCount, bool ignoreReportData = false, RuntimeTypeModel psdProtoModel = null)
        {
            try
            {
                PlayerStatisticsData result = null;
                var tourneysReportData = new List<ReportHandData>();
                var cashReportData = new List<ReportHandData>();

                bytesCount = 0;
                var pdiObjs = pdiArray;
                PlayerStatisticsData psd;
                for (var i = 0; i < pdiObjs.Length; i++)
                {
                    object pdiObj = pdiObjs[i];
                    // Each element must be a byte array; any other value throws and is rewrapped
                    // below.
                    var pdi = (byte[])pdiObj;

                    bytesCount += pdi.Length;
                    psd = pdi.Deserialize<PlayerStatisticsData>(psdProtoModel);

                    // The first blob becomes the result object itself; each later blob is merged
                    // into it, and only later blobs feed the report lists.
                    if (result == null)
                    {
                        result = psd;
                    }
                    else
                    {
                        result.AddData(psd, false);
                        //read reportCash data
                        if (psd.ReportData != null && ignoreReportData == false)
                        {
                            // Report entries are collected across rows and attached in a single
                            // AddReportData call after the loop.
                            if (psd.ReportData.CashDatas.Count > 0)
                                cashReportData.AddRange(psd.ReportData.CashDatas);
                            if (psd.ReportData.TourneysDatas.Count > 0)
                                tourneysReportData.AddRange(psd.ReportData.TourneysDatas);
                        }
                    }
                }

                //add reportData once for cash and tourneys
                if (!ignoreReportData && result != null)
                    result.AddReportData(cashReportData, tourneysReportData);
                    

                return result;
            }
            catch (Exception e)
            {
                // Any cast, deserialization or merge failure surfaces here, with the original
                // exception kept as the inner one.
                throw new InvalidOperationException("Failed to read player's statistics data from the database. Please, rebuild stats or create new database.", e);
            }
        }
    }
}
