/*
 * Covers the database server settings: the choice between the bundled server and a custom one, the
 * data folder with its fallback, moving the settings from an old file to the current one,
 * detecting a running bundled server from its pid file, and a first start that makes and starts a
 * real PostgreSQL cluster. The last test changes the shared ConfigDbServer.I instance and must put
 * it back. Every test here runs in the Database collection, one at a time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Common;
using Gurock.SmartInspect;
using Xunit;
using ZenreVex.Database;

namespace ZenreVex.Tests.Database
{
    [Collection("Database")]
    public class ServerSettingsTests
    {
        [Fact]
        public void BundledServerIsUsedUntilCustomServerIsSet()
        {
            var config = new ConfigDbServer();

            // Until a custom server is set, ServerConnection is the very instance of the bundled
            // connection.
            Assert.Same(config.BundledServerConnection, config.ServerConnection);
            Assert.Equal(ConfigDbServer.BundledServerPort, config.ServerConnection.Port);
            Assert.Equal(config.BundledServerDatabaseName, config.DatabaseName);

            var custom = new ServerConnection { Host = "db.local", Port = 5432, User = "me", Password = "secret" };
            // SetCustomServer switches both the connection and the database name.
            config.SetCustomServer(custom, "mine");

            Assert.Same(custom, config.ServerConnection);
            Assert.Equal("mine", config.DatabaseName);
        }

        [Fact]
        public void DataFolderFallsBackToDefaultWhenCustomOneIsBlankOrOnMissingDrive()
        {
            var defaultFolder = new ConfigDbServer().DataDirectory;
            Assert.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), defaultFolder);
            // This folder is never created, so a custom folder is accepted even when it does not
            // exist yet.
            var custom = Path.Combine(Path.GetTempPath(), "zx-data-not-made-yet");

            // A blank custom folder falls back to the default, and so does a path without a drive
            // root.
            Assert.Equal(defaultFolder, new ConfigDbServer { CustomDataDirectory = " " }.DataDirectory);
            Assert.Equal(custom, new ConfigDbServer { CustomDataDirectory = custom }.DataDirectory);
            Assert.Equal(defaultFolder, new ConfigDbServer { CustomDataDirectory = "no-drive-root" }.DataDirectory);
        }

        [Fact]
        public void OldSettingsFileIsMovedToTheCurrentOneAndLoaded()
        {
            var oldPath = Environment.CurrentDirectory + @"\Config\DbServer.cg";
            var config = new ConfigDbServer();
            // The current file is deleted so that only the old file exists and the move can
            // happen.
            File.Delete(config.Path);
            // SetCustomServer returns its ConfigDbServer, so the configured object can be saved
            // directly.
            new SaveLoadObjectProto().SaveObject(oldPath,
                new ConfigDbServer { CustomDataDirectory = "D:\\pg" }.SetCustomServer(new ServerConnection { Host = "h", Port = 6000, User = "u" }, "old"));

            try
            {
                // Load moves the old file to the current path and then reads it. Afterwards only
                // the current file exists.
                var loaded = new ConfigDbServer().Load();

                Assert.False(File.Exists(oldPath));
                Assert.True(File.Exists(config.Path));
                Assert.True(loaded.IsUsingCustomServer);
                Assert.Equal(new ServerConnection { Host = "h", Port = 6000, User = "u" }, loaded.ServerConnection);
                Assert.Equal("old", loaded.DatabaseName);
                Assert.Equal("D:\\pg", loaded.CustomDataDirectory);
                // The custom server is loaded, yet a bundled connection is still present.
                Assert.NotNull(loaded.BundledServerConnection);
            }
            finally
            {
                File.Delete(oldPath);
                File.Delete(config.Path);
            }
        }

        [Fact]
        public void OldSettingsFileNeverOverwritesTheCurrentOne()
        {
            var oldPath = Environment.CurrentDirectory + @"\Config\DbServer.cg";
            var config = new ConfigDbServer();
            new SaveLoadObjectProto().SaveObject(config.Path, new ConfigDbServer().SetCustomServer(new ServerConnection { Host = "current" }, "current"));
            // When both files exist, the current one is loaded and the old file is left untouched.
            new SaveLoadObjectProto().SaveObject(oldPath, new ConfigDbServer().SetCustomServer(new ServerConnection { Host = "old" }, "old"));

            try
            {
                Assert.Equal("current", new ConfigDbServer().Load().DatabaseName);
                Assert.True(File.Exists(oldPath));
            }
            finally
            {
                File.Delete(oldPath);
                File.Delete(config.Path);
            }
        }

        [Fact]
        public void BundledServerIsActiveWhileItsPidFileNamesALiveProcess()
        {
            var log = new SessionAdvanced(new SmartInspect("test"), "Database", null);
            var dataDirectory = Path.Combine(Path.GetTempPath(), "zx-pgdata-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataDirectory);

            try
            {
                // An empty data folder has no pid file, so no server counts as active.
                Assert.False(PgBundledServerHelper.IsServerActive(dataDirectory, log));

                // The pid file's first line is a process id. This process's own id names a live
                // process, so the server counts as active.
                File.WriteAllText(Path.Combine(dataDirectory, "postmaster.pid"), Environment.ProcessId + "\n" + dataDirectory + "\n");
                Assert.True(PgBundledServerHelper.IsServerActive(dataDirectory, log));

                // The `true` program exits at once, so once it has been waited for, its id no
                // longer names a live process.
                var exited = Process.Start(new ProcessStartInfo("true") { UseShellExecute = false });
                exited.WaitForExit();
                File.WriteAllText(Path.Combine(dataDirectory, "postmaster.pid"), exited.Id + "\n");
                Assert.False(PgBundledServerHelper.IsServerActive(dataDirectory, log));
            }
            finally
            {
                Directory.Delete(dataDirectory, true);
            }
        }

        /// <summary>
        /// The first start on a data folder that does not exist yet, with Debian's PostgreSQL
        /// programs as the shipped ones. initdb refuses root: under root (as here and in CI) the
        /// bin folder holds wrappers that run Debian's initdb and pg_ctl as the postgres user, as
        /// test.sh does, with the helper's own arguments.
        /// </summary>
        [Fact]
        public async Task FirstStartMakesTheBundledServersClusterThenStartsIt()
        {
            // The highest-sorting folder under /usr/lib/postgresql is taken as the installed
            // version.
            var debianBin = Directory.GetDirectories("/usr/lib/postgresql").Max() + "/bin";
            var wrappers = Directory.CreateTempSubdirectory("zx-pgbin-").FullName;
            foreach (var program in new[] { "initdb", "pg_ctl" })
            {
                // Each wrapper runs the real program through su as the postgres user, passing on
                // all of its arguments. The program path is passed in as $0.
                File.WriteAllText(Path.Combine(wrappers, program), $"#!/bin/sh\nexec su -s /bin/sh -c '\"$0\" \"$@\"' postgres -- {debianBin}/{program} \"$@\"\n");
                // The owner may read and run the wrapper.
                File.SetUnixFileMode(Path.Combine(wrappers, program), UnixFileMode.UserRead | UnixFileMode.UserExecute);
            }

            // Port 0 makes the system pick a free loopback port. The listener is stopped again so
            // that the bundled server can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            ConfigDbServer.I.BundledServerConnection.Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // A new unique folder guarantees that the data folder does not exist yet, so the
            // cluster has to be made.
            ConfigDbServer.I.CustomDataDirectory = Path.Combine(Path.GetTempPath(), "zx-pgdata-" + Guid.NewGuid().ToString("N"));
            // The wrappers are needed only when running as root. Otherwise the system's programs
            // are used directly.
            PgBundledServerHelper.BinDirectory = Environment.UserName == "root" ? wrappers : debianBin;

            try
            {
                await DatabaseLoader.LoadAsync(null);

                // PG_VERSION in the data folder shows that initdb made a cluster there.
                Assert.True(File.Exists(Path.Combine(ConfigDbServer.I.DataDirectory, "PG_VERSION")));
                using (var connection = ConnectionProvider.OpenConnection(ConfigDbServer.I.ServerConnection, ConnectionProvider.MaintenanceDatabase))
                    Assert.Equal("UTF8", connection.ExecuteScalar("show server_encoding"));
            }
            finally
            {
                // The server is stopped in fast mode before its data folder is deleted.
                Process.Start(Path.Combine(PgBundledServerHelper.BinDirectory, "pg_ctl"), new[] { "stop", "-D", ConfigDbServer.I.DataDirectory, "-m", "fast" }).WaitForExit();
                File.Delete(ConfigDbServer.I.DataDirectory + ".log");
                Directory.Delete(wrappers, true);
                if (Directory.Exists(ConfigDbServer.I.DataDirectory))
                    Directory.Delete(ConfigDbServer.I.DataDirectory, true);
                // The custom folder on the shared settings instance is cleared so that later tests
                // get the default folder again.
                ConfigDbServer.I.CustomDataDirectory = null;
            }
        }
    }
}
