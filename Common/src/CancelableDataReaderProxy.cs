/*
 * Runs an Npgsql command as a reader as soon as the proxy is built. On dispose, if no row remains,
 * it simply closes; otherwise it cancels the still-running command before disposing and closing,
 * and swallows any exception.
 */
using System;
using Npgsql;

namespace Common
{
    public class CancelableDataReaderProxy : IDisposable
    {
        public readonly NpgsqlDataReader Dr;
        readonly NpgsqlCommand cmd;

        public CancelableDataReaderProxy(NpgsqlCommand cmd)
        {
            this.cmd = cmd;
            Dr = cmd.ExecuteReader();
        }

        public void Dispose()
        {
            // Read moves on one row, so true means the caller stopped before the end; that row is
            // consumed here.
            if (!Dr.Read())
            {
                Dr.Close();
                cmd.Dispose();
            }
            else
            {
                try
                {
                    // dr could be not closed only because we break reading process of reader
                    cmd.Cancel();
                    cmd.Dispose();
                    Dr.Close();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
