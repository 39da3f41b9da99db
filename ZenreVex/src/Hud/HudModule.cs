/*
 * Sets up the HUD services by registering a newly created instance of each with Workflow. One
 * FindTableDynamic object is registered as IFindTable and is also passed to the HudManager
 * constructor, so both use the same table finder.
 */
using Common;
using ZenreVex.Import;
using ZenreVex.Logging;
using System.Runtime.CompilerServices;

namespace ZenreVex.Hud
{
    public class HudModule
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Initialize()
        {
            FindTableDynamic findTable = new FindTableDynamic();
            Workflow.RegisterInstance<IFindTable>(findTable);
            Workflow.RegisterInstance<TableByGamenumberProvider>(new TableByGamenumberProvider());
            Workflow.RegisterInstance<DeanonimManager>(new DeanonimManager());
            Workflow.RegisterInstance<ZoomTablesProvider>(new ZoomTablesProvider());
            Workflow.RegisterInstance<TablesPsdCache>(new TablesPsdCache());
            // The finder is created first because HudManager takes it directly in its constructor.
            Workflow.RegisterInstance<HudManager>(new HudManager(findTable));
            Workflow.RegisterInstance<RemoteTitleHelperPSOnce>(new RemoteTitleHelperPSOnce());
        }
    }
}
