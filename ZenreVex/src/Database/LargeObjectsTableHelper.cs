using Npgsql;
using NpgsqlTypes;

namespace ZenreVex.Database
{
    /// <summary>
    /// The large_objects table: serialized objects of the program (colour markers, notes,
    /// tournament info) stored whole under a key.
    /// </summary>
    public static class LargeObjectsTableHelper
    {
        public static void CreateTableIfNotExists()
        {
            "CREATE TABLE IF NOT EXISTS large_objects (key text PRIMARY KEY, data bytea)".ExecuteNonQuery();
        }

        /// <summary>
        /// The bytes stored under the key, or null when nothing is.
        /// </summary>
        public static byte[] Load(string key)
        {
            return (byte[])"select data from large_objects where key = @key".ExecuteScalar(new NpgsqlParameter("key", key));
        }

        /// <summary>
        /// Stores the bytes under the key, replacing what was there.
        /// </summary>
        public static void Save(string key, byte[] data)
        {
            "insert into large_objects (key, data) values (@key, @data) on conflict (key) do update set data = excluded.data".ExecuteNonQuery(
                new NpgsqlParameter("key", key), new NpgsqlParameter("data", NpgsqlDbType.Bytea) { Value = data });
        }
    }
}
