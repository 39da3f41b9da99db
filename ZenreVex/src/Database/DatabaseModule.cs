/*
 * Prepares the database and registers the database-backed services with Workflow. It first updates
 * the schema, then builds and registers repositories and providers, and starts some loads on
 * background tasks. Some objects are passed into others or registered under two types, so they are
 * shared.
 */
#region using

using System.Threading.Tasks;
using Common;
using ZenreVex.Telemetry;

#endregion

namespace ZenreVex.Database
{
    public class DatabaseModule
    {
        /// <summary>
        /// Static switches read only inside Initialize, so they must be set before it runs; this
        /// one gates both background player loads.
        /// </summary>
        public static bool LoadPlayersBaseStats = true;
        public static bool LoadTournamentInfo = true;

        public void Initialize()
        {
            // Runs before any repository is created or loaded, so later reads see the updated
            // tables.
            UpdateDbHelper.Update();
            LargeObjectsTableHelper.CreateTableIfNotExists();

            Workflow.RegisterInstance(new PlayerNotesProvider());
            Workflow.RegisterInstance(new QuickNotesService());
            Workflow.RegisterInstance<ZenreVex.Import.IUncheckedHandsService>(new ZenreVex.Import.UncheckedHandsService());
            
            var colorMarkersRepository = new ColorMarkersRepository();
            // Loaded synchronously, so the repository is filled before ColorMarkersProvider is
            // built over it.
            colorMarkersRepository.LoadAll();
            Workflow.RegisterInstance(colorMarkersRepository);

            var playersBaseStatsRepository = new PlayersBaseStatsRepository();
            Workflow.RegisterInstance(playersBaseStatsRepository);
            if (LoadPlayersBaseStats) playersBaseStatsRepository.LoadInBackground();

            var regHelper = new RegHelper();
            Workflow.RegisterInstance<IRegHelper>(regHelper);
            Workflow.RegisterInstance<IColorMarkersProvider>(new ColorMarkersProvider(colorMarkersRepository, regHelper));
            
            var p = new PsdCache { ClearOnManualImportStopped = true };
            // One PsdCache object is registered both as itself and as
            // IPlayerStatisticsDataProvider, so either lookup gets the same cache.
            Workflow.RegisterInstance(p);
            Workflow.RegisterInstance<IPlayerStatisticsDataProvider>(p);
            Workflow.RegisterInstance(new GamenumbersDatabaseProvider());
            Workflow.RegisterInstance(new CheckDuplicates());

            var playersRepository = new PlayersRepository();
            Workflow.RegisterInstance(playersRepository);
            if (LoadPlayersBaseStats) {
                // Runs on a task, so Initialize returns before players finish loading.
                Task.Factory.StartNew(playersRepository.Load);
            }

            var tournamentInfoRep = new TournamentInfoRepository();
            Workflow.RegisterInstance(tournamentInfoRep);
            if (LoadTournamentInfo) 
				Task.Factory.StartNew(() =>
            {
                try {
                    tournamentInfoRep.Load();
                } catch (System.Exception) {
                    // Any exception from the load is caught and reported through the dialog
                    // service, looked up when the failure happens.
                    Workflow.Get<IMessageDialogService>().ShowOkDialog("Failed to load tournaments data! Database is corrupted. Please, rebuild stats.");
                }
            });

            Workflow.RegisterInstance(new ProcessedSummariesProvider());

            Workflow.RegisterInstance<IDatabaseDialogService>(new DatabaseDialogServiceService());

            // Reports the hand count once, after every service above is registered.
            Telemetric.Main.TrackMetric(TeleMetrics.HandsInDatabaseTotal, DatabaseService.GetHandsCount());
        }
    }
}
