using System.Collections.Generic;
using System.Linq;
using Common;
using Npgsql;
using NpgsqlTypes;
using ZenreVex.RangeResearch;

namespace ZenreVex.Database.Table
{
    /// <summary>
    /// The range reports' results in the reports table: one row per report, its header and its
    /// data serialized apart, so headers are read without the data.
    /// </summary>
    public class RangeResearchDbService : IRangeResearchDbService
    {
        public void SaveReport(RangeReportResult result)
        {
            ("insert into reports (report_id, header, data) values (@id, @header, @data) " +
             "on conflict (report_id) do update set header = excluded.header, data = excluded.data").ExecuteNonQuery(
                new NpgsqlParameter("id", result.Header.Report.Id),
                Bytes("header", result.Header),
                Bytes("data", result.Data));
        }

        /// <summary>
        /// The stored data; null when the report has none. A report of players' statistics
        /// asked for another game type than it was built for gets its players' data of that
        /// type, read anew and told to the observer player by player; a report that calculated
        /// its stats from the hands has them of its own game type only.
        /// </summary>
        public RangeReportResultData GetReportData(int reportId, int gameTypeOptionId, IReportLoadingObserver observer)
        {
            var row = "select header, data from reports where report_id = @id".ExecuteQuery(
                dr => new { Header = dr.IsDBNull(0) ? null : (byte[])dr[0], Data = dr.IsDBNull(1) ? null : (byte[])dr[1] },
                new NpgsqlParameter("id", reportId)).FirstOrDefault();
            if (row?.Data == null)
                return null;

            var data = ProtoHelper.Deserialize<RangeReportResultData>(row.Data);
            RangeReport report = row.Header != null ? ProtoHelper.Deserialize<RangeReportResultHeader>(row.Header).Report : null;
            if (report != null && !report.IsCustomFilterReport && !report.IsCustomPopupReport && report.GameTypeOptionId != gameTypeOptionId)
                data.Data = new RangeResearchDbServiceOnlyPlayers().GetReportData(data.FoundPlayers, observer, gameTypeOptionId);

            return data;
        }

        public bool HasData(int reportId)
        {
            return "select data is not null from reports where report_id = @id".ExecuteScalar(new NpgsqlParameter("id", reportId)) is bool hasData && hasData;
        }

        public void DeleteReport(int reportId)
        {
            "delete from reports where report_id = @id".ExecuteNonQuery(new NpgsqlParameter("id", reportId));
        }

        public RangeReportResultHeader GetReportHeader(int reportId)
        {
            return "select header from reports where report_id = @id and header is not null".ExecuteQuery(
                dr => ProtoHelper.Deserialize<RangeReportResultHeader>((byte[])dr[0]),
                new NpgsqlParameter("id", reportId)).FirstOrDefault();
        }

        public IEnumerable<RangeReportResultHeader> GetAllReportHeaders()
        {
            return "select header from reports where header is not null order by report_id".ExecuteQuery(
                dr => ProtoHelper.Deserialize<RangeReportResultHeader>((byte[])dr[0]));
        }

        /// <summary>
        /// Drops the data of every report and keeps their headers.
        /// </summary>
        public void ClearReportsData()
        {
            "update reports set data = null".ExecuteNonQuery();
        }

        public void SaveReportHeader(RangeReportResultHeader header)
        {
            "insert into reports (report_id, header) values (@id, @header) on conflict (report_id) do update set header = excluded.header".ExecuteNonQuery(
                new NpgsqlParameter("id", header.Report.Id),
                Bytes("header", header));
        }

        private static NpgsqlParameter Bytes(string name, object value)
        {
            return new NpgsqlParameter(name, NpgsqlDbType.Bytea) { Value = value != null ? ProtoHelper.SerializeToBytes(value) : (object)System.DBNull.Value };
        }
    }
}
