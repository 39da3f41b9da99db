/*
 * Creates the import services and registers one instance each with Workflow: hand providers,
 * prepared filters, tournament summaries, import state, hand counter data and the auto-import
 * worker. It then calls SubscribeToAutoImport on ConfigHeronames.I.
 */
using Common;
using ZenreVex.Config;
using ZenreVex.Import.Providers.HandsFromFiles;
using System.Runtime.CompilerServices;

namespace ZenreVex.Import
{
    public class ImportModule
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Initialize()
        {
            // Some instances are registered under an interface type and others under their
            // concrete class, so a lookup must use the same type given here.
            Workflow.RegisterInstance<ILastHandsProvider>(new LastHandsProvider());
            Workflow.RegisterInstance<PreparedFiltersRepository>(new PreparedFiltersRepository());
            Workflow.RegisterInstance<IUnbuiltHandsProvider>(new UnbuiltHandsProvider());
            Workflow.RegisterInstance<UnbuiltTournamentSummariesProvider>(new UnbuiltTournamentSummariesProvider());
            Workflow.RegisterInstance<ImportStateProvider>(new ImportStateProvider());
            Workflow.RegisterInstance<IHandsOnTableProvider>(new HandsOnTableProvider());
            Workflow.RegisterInstance<HandsCounterDataProvider>(new HandsCounterDataProvider());
            Workflow.RegisterInstance<AutoImportWorker>(new AutoImportWorker());
            // This call runs only after every instance above has been registered.
            ConfigHeronames.I.SubscribeToAutoImport();
        }
    }
}
