/*
 * Pairs the parsed summary data with the raw summary text it came from.
 */
namespace ZenreVex.ParseAndProcess.Entities
{
	public partial class TournamentSummarySaveData
	{
		public TournamentSummarySaveData(TournamentSummaryParseData parseData, string summaryText)
		{
			ParseData = parseData;
			SummaryText = summaryText;
		}
	}
}
