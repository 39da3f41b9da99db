using System;
using System.Collections.Generic;
using Npgsql;

namespace ZenreVex.Database
{
    /// <summary>
    /// Runs SQL text on the program's database (ConnectionProvider), or on an open connection.
    /// Values go in as parameters (@name in the text).
    /// </summary>
    public static class QueryExtensions
    {
        /// <summary>
        /// One item per row, made by read while the row is current.
        /// </summary>
        public static List<T> ExecuteQuery<T>(this string query, Func<NpgsqlDataReader, T> read, params NpgsqlParameter[] parameters)
        {
            using (var connection = ConnectionProvider.OpenConnection())
                return connection.ExecuteQuery(query, read, parameters);
        }

        public static List<T> ExecuteQuery<T>(this NpgsqlConnection connection, string query, Func<NpgsqlDataReader, T> read, params NpgsqlParameter[] parameters)
        {
            var result = new List<T>();
            using (var command = CreateCommand(connection, query, parameters))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                    result.Add(read(reader));
            }
            return result;
        }

        /// <summary>
        /// The number of rows changed.
        /// </summary>
        public static int ExecuteNonQuery(this string query, params NpgsqlParameter[] parameters)
        {
            using (var connection = ConnectionProvider.OpenConnection())
                return connection.ExecuteNonQuery(query, parameters);
        }

        public static int ExecuteNonQuery(this NpgsqlConnection connection, string query, params NpgsqlParameter[] parameters)
        {
            using (var command = CreateCommand(connection, query, parameters))
                return command.ExecuteNonQuery();
        }

        /// <summary>
        /// The first column of the first row; null when there is no row or the value is NULL.
        /// </summary>
        public static object ExecuteScalar(this string query, params NpgsqlParameter[] parameters)
        {
            using (var connection = ConnectionProvider.OpenConnection())
                return connection.ExecuteScalar(query, parameters);
        }

        public static object ExecuteScalar(this NpgsqlConnection connection, string query, params NpgsqlParameter[] parameters)
        {
            using (var command = CreateCommand(connection, query, parameters))
            {
                var value = command.ExecuteScalar();
                return value is DBNull ? null : value;
            }
        }

        private static NpgsqlCommand CreateCommand(NpgsqlConnection connection, string query, NpgsqlParameter[] parameters)
        {
            var command = new NpgsqlCommand(query, connection);
            if (parameters != null)
                command.Parameters.AddRange(parameters);
            return command;
        }
    }
}
