using System;
using System.Collections.Generic;
using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.ParseAndProcess.Helpers
{
	/// <summary>
	/// Reads one room's tournament summaries.
	/// </summary>
	public interface ITournamentSummaryParser
	{
		/// <summary>
		/// Whether the text is a summary in this parser's format.
		/// </summary>
		bool CanParse(string summaryText);

		/// <summary>
		/// Whether a file with this name (no folder) is a summary written by this parser's room.
		/// </summary>
		bool IsTournamentSummary(string fileName);

		TournamentSummaryParseData Parse(List<string> strokes);

		DateTime? ParseDateTime(string summaryText);
	}
}
