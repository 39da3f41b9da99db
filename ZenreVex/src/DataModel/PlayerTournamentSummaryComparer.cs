/*
 * Orders tournament summaries by start date, breaking ties by tournament id, and throws
 * ArgumentNullException for either null argument.
 */
namespace ZenreVex.DataModel
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;

	public class PlayerTournamentSummaryComparer : IComparer<PlayerTournamentSummary>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(PlayerTournamentSummary x, PlayerTournamentSummary y)
		{
			if (x == null) throw new ArgumentNullException(nameof(x));
			if (y == null) throw new ArgumentNullException(nameof(y));

			// The id comparison runs only when start dates are equal, so it breaks ties without
			// overriding the date order.
			if (x.DateStart != y.DateStart)
			{
				return x.DateStart.CompareTo(y.DateStart);
			}

			return x.TournamentId.CompareTo(y.TournamentId);
		}
	}
}
