using System;
using System.Collections.Generic;
using Common;
using Npgsql;
using NpgsqlTypes;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    /// <summary>
    /// Writes hands into handhistory in one binary COPY. A hand is marked with the import number
    /// it is written with: the current one (DatabaseService.ImportNumberKey) for a hand whose
    /// stats are built at once, 0 for one left to the next build. The rows are there when the
    /// writer is disposed, which also counts them in hh_count.
    /// </summary>
    public class SaveHandLightServiceCopyIn : IDisposable
    {
        private readonly int _importNumber;
        private readonly NpgsqlConnection _connection;
        private readonly NpgsqlBinaryImporter _importer;
        private readonly List<(long GameNumber, Rooms Room)> _written = new List<(long GameNumber, Rooms Room)>();

        public SaveHandLightServiceCopyIn(int importNumber)
        {
            _importNumber = importNumber;
            _connection = ConnectionProvider.OpenConnection();
            _importer = _connection.BeginBinaryImport("COPY handhistory (date_played, room_id, gamenumber, hh, last_import_nmb) FROM STDIN (FORMAT BINARY)");
        }

        public int WrittenCount => _written.Count;

        public void Write(HandLightParseResult hand)
        {
            _importer.StartRow();
            if (hand.DatePlayed.HasValue)
                _importer.Write(DateTime.SpecifyKind(hand.DatePlayed.Value, DateTimeKind.Unspecified), NpgsqlDbType.Timestamp);
            else
                _importer.WriteNull();
            _importer.Write((short)hand.Room, NpgsqlDbType.Smallint);
            _importer.Write(hand.GameNumber, NpgsqlDbType.Bigint);
            _importer.Write(hand.HH, NpgsqlDbType.Text);
            _importer.Write(_importNumber, NpgsqlDbType.Integer);
            _written.Add((hand.GameNumber, hand.Room));
        }

        public void Dispose()
        {
            try
            {
                _importer.Complete();
                _importer.Dispose();
                if (_written.Count > 0)
                {
                    _connection.ExecuteNonQuery("update key_value set value = (coalesce(nullif(value, ''), '0')::integer + @count)::text where key = @key",
                        new NpgsqlParameter("count", _written.Count), new NpgsqlParameter("key", UnbuiltHandsProvider.HandsCountKey));
                    var gamenumbers = Workflow.Get<GamenumbersDatabaseProvider>();
                    foreach (var hand in _written)
                        gamenumbers.Add(hand.GameNumber, hand.Room);
                }
            }
            finally
            {
                _connection.Dispose();
            }
        }
    }
}
