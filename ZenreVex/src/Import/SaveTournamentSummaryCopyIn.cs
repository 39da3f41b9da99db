/*
 * The constructor opens its own connection and starts the COPY, and each Write streams one row.
 * Only Dispose completes the COPY, marks the written summaries as processed and closes the
 * connection. The rows are committed only by the Complete call in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Common;
using Newtonsoft.Json;
using Npgsql;
using NpgsqlTypes;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    /// <summary>
    /// Writes tournament summaries into tournament_summaries in one binary COPY: the text, and
    /// what was read from it (data, as JSON) for the build. The import number marks them as
    /// SaveHandLightServiceCopyIn marks hands.
    /// </summary>
    public class SaveTournamentSummaryCopyIn : IDisposable
    {
        private readonly int _importNumber;
        private readonly NpgsqlConnection _connection;
        private readonly NpgsqlBinaryImporter _importer;
        private readonly List<(long TournamentId, Rooms Room)> _written = new List<(long TournamentId, Rooms Room)>();

        public SaveTournamentSummaryCopyIn(int importNumber)
        {
            _importNumber = importNumber;
            _connection = ConnectionProvider.OpenConnection();
            _importer = _connection.BeginBinaryImport("COPY tournament_summaries (tournament_id, room_id, summary, data, last_import_nmb) FROM STDIN (FORMAT BINARY)");
        }

        public void Write(TournamentSummarySaveData summary)
        {
            // The values must follow the column order of the COPY statement, each written with the
            // matching database type.
            _importer.StartRow();
            _importer.Write(summary.ParseData.TournamentId, NpgsqlDbType.Bigint);
            _importer.Write((short)summary.ParseData.Room, NpgsqlDbType.Smallint);
            _importer.Write(summary.SummaryText, NpgsqlDbType.Text);
            // The data column holds the parse data as UTF-8 JSON bytes, and FromBytes turns those
            // bytes back into parse data.
            _importer.Write(ToBytes(summary.ParseData), NpgsqlDbType.Bytea);
            _importer.Write(_importNumber, NpgsqlDbType.Integer);
            // Each summary is remembered so Dispose can mark it processed once the COPY is
            // complete.
            _written.Add((summary.ParseData.TournamentId, summary.ParseData.Room));
        }

        public static byte[] ToBytes(TournamentSummaryParseData data)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
        }

        public static TournamentSummaryParseData FromBytes(byte[] data)
        {
            return JsonConvert.DeserializeObject<TournamentSummaryParseData>(Encoding.UTF8.GetString(data));
        }

        public void Dispose()
        {
            try
            {
                // If completing throws, no summary is marked processed, but the finally block
                // still closes the connection.
                _importer.Complete();
                _importer.Dispose();
                var processed = Workflow.Get<ProcessedSummariesProvider>();
                foreach (var summary in _written)
                    processed.Add(summary.TournamentId, summary.Room);
            }
            finally
            {
                _connection.Dispose();
            }
        }
    }
}
