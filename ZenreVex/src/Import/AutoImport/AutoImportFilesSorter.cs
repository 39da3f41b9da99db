/*
 * Orders import file paths so tournament summary files sort after all other files.
 */
using System.Collections.Generic;

using Common;

using ZenreVex.ParseAndProcess.Helpers;

namespace ZenreVex.Import.AutoImport
{
	public class AutoImportFilesSorter : IComparer<string>
	{
		public int Compare(string x, string y)
		{
			bool xIsTournamentSummary = TournamentSummaryParseHelper.IsTournamentSummary(x.GetJustFileName());
			bool yIsTournamentSummary = TournamentSummaryParseHelper.IsTournamentSummary(y.GetJustFileName());

			// Same kind on both sides: order by ordinal comparison of the full paths.
			if (xIsTournamentSummary && yIsTournamentSummary || !xIsTournamentSummary && !yIsTournamentSummary)
				return string.CompareOrdinal(x, y);

			// A summary ranks above a non-summary, pushing summaries to the end.
			return xIsTournamentSummary ? 1 : -1;
		}
	}
}
