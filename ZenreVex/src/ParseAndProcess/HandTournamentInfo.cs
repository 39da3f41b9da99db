using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Entities.ParseParts;

namespace ZenreVex.ParseAndProcess
{
	/// <summary>
	/// The tournament a hand was played in. BuyIn is the whole price of an entry (prize pool part,
	/// bounty and rake), e.g. 5.50 for "$5+$0.50".
	/// </summary>
	public class HandTournamentInfo
	{
		public long TournamentId { get; set; }
		public double BuyIn { get; set; }
		public int? TableSize { get; set; }

		/// <summary>
		/// Null when the hand history had no tournament details.
		/// </summary>
		public static HandTournamentInfo FromParsedData(TournamentInfoParsedData tournamentInfo, int? tableSize)
		{
			if (tournamentInfo == null)
				return null;

			return new HandTournamentInfo
			{
				TournamentId = tournamentInfo.TournamentId,
				BuyIn = (tournamentInfo.BuyIn + tournamentInfo.Bounty + tournamentInfo.Rake).RoundDeviation(),
				TableSize = tableSize,
			};
		}
	}
}
