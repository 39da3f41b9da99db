/*
 * Takes the IRegHelper, PlayersBaseStatsRepository and PsdCache from Workflow when the helper is
 * constructed.
 */
using Common;
using ZenreVex.Database;

namespace ZenreVex.Import
{
	public partial class AutoImportHelper
	{
		public AutoImportHelper()
		{
			regHelper = Workflow.Get<IRegHelper>();
			baseStatsRepository = Workflow.Get<PlayersBaseStatsRepository>();
			_psdCache = Workflow.Get<PsdCache>();
		}
	}
}
