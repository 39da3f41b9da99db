using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Common;
using ProtoBuf.Meta;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.Tests.Database;

namespace ZenreVex.Tests.Import
{
    /// <summary>
    /// A built database of its own with the program's database services, the given filters as the
    /// user's, the game types of a first start (one option of every game, GameTypeId) and a folder
    /// for the files a test writes.
    /// </summary>
    internal sealed class ImportEnvironment : IDisposable
    {
        public const int GameTypeId = 1;

        public TestDatabase Database { get; }

        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "zx-import-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Telemetry reads the program's version once, from the current directory: it is set up
        /// where the test host placed the program, before any test moves to a folder of its own.
        /// </summary>
        [ModuleInitializer]
        internal static void InitializeTelemetry()
        {
            TestHost.PlaceProgramExecutable();
            RuntimeHelpers.RunClassConstructor(typeof(ZenreVex.Telemetry.Telemetric).TypeHandle);
        }

        public ImportEnvironment(params Filter[] filters)
        {
            Database = TestDatabase.CreateBuilt();
            new DatabaseModule().Initialize();
            Directory.CreateDirectory(Folder);

            var repository = new Repository<Filter>(Path.Combine(Folder, "filters"));
            repository.ListObjects.AddRange(filters);
            Workflow.RegisterInstance(repository);
            // The game types of a first start: no game types file is saved.
            ConfigGameTypes.I.GameTypes = new ConfigGameTypes().Load().GameTypes;
        }

        public string Write(string name, string text)
        {
            string path = Path.Combine(Folder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        public long Count(string table) => Convert.ToInt64(("select count(*) from " + table).ExecuteScalar());

        public PlayerStatisticsData Psd(string nickname, Rooms room = Rooms.PokerStars) =>
            new PsdFromDatabaseProvider { PsdProtoModel = RuntimeTypeModel.Default }.GetPsd(new NicknameRoom { Nickname = nickname, Room = room });

        public StatData Stat(string nickname, int filterId) => Psd(nickname)?.GetGameTypeData(GameTypeId)?.GetStatData(filterId);

        public void Dispose()
        {
            Database.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
