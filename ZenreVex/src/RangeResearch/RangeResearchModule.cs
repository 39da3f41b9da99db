using Common;
using ZenreVex.Common;
using ZenreVex.Database.Table;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// The range reports of the user (saved in the Config folder like the other entities) and the
    /// service of their results in the database.
    /// </summary>
    public class RangeResearchModule
    {
        public void Initialize()
        {
            Workflow.RegisterInstance(new Repository<RangeReport>());
            Workflow.RegisterInstance<IRangeResearchDbService>(new RangeResearchDbService());
        }
    }
}
