using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ZenreVex.ParseAndProcess.Entities.ParseParts;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess.Parsers
{
	/// <summary>
	/// Reads a Winamax hand, written in the PokerStars layout with its own first and table lines:
	/// "Winamax Poker - CashGame - HandId: #5841520-41-1372412122 - Holdem no limit (0.01€/0.02€) - 2013/06/28 09:35:22 UTC",
	/// for a tournament "Winamax Poker - Tournament "Name" buyIn: 0.90€ + 0.10€ level: 1 - HandId: #... - Holdem no limit (25/100/200) - ..."
	/// (ante, small and big blind), then "Table: 'Nice 05' 5-max (real money) Seat #3 is the button".
	/// The blinds are posted under "*** ANTE/BLINDS ***", the preflop starts at "*** PRE-FLOP ***".
	/// </summary>
	public class WinamaxHhParser : PokerStarsHhParser
	{
		private const string Start = "Winamax Poker - ";
		private static readonly Regex HandIdRegex = new Regex(@"HandId: #(\d+)-(\d+)");
		private static readonly Regex StakesRegex = new Regex(@"\(([^()]*\d[^()]*)\)\s+-\s+\d{4}/");
		private static readonly Regex AmountRegex = new Regex(@"\d[\d,]*(?:\.\d+)?");
		private static readonly Regex TournamentIdRegex = new Regex(@"\((\d+)\)#(\d+)");

		protected override Rooms Room => Rooms.Winamax;

		/// <summary>
		/// Actions follow the nickname without a colon: "nick raises 0.20 to 0.30".
		/// </summary>
		protected override string ActionSeparator => " ";

		public new static bool CanParse(string hh)
		{
			return IsHandStart(HhParsers.FirstLine(hh));
		}

		public new static bool IsHandStart(string line)
		{
			return line.StartsWith(Start, StringComparison.Ordinal) && HandIdRegex.IsMatch(line);
		}

		/// <summary>
		/// The hand id is the table's (or tournament's) number, the hand's number at it and a time
		/// stamp; the first two make the game number.
		/// </summary>
		public static long ReadGameNumber(Match handId)
		{
			return long.Parse(handId.Groups[1].Value, CultureInfo.InvariantCulture) * 1000000 + long.Parse(handId.Groups[2].Value, CultureInfo.InvariantCulture);
		}

		protected override void ReadHeader(string line, string hh)
		{
			Match handId = HandIdRegex.Match(line);
			Match stakes = StakesRegex.Match(line);
			if (!stakes.Success)
				throw new HandParsingException("Can't read the first line of hand history", hh);

			_result.GameNumber = ReadGameNumber(handId);
			_result.IsTourney = line.StartsWith(Start + "Tournament", StringComparison.Ordinal);
			_result.IsOmaha = line.Contains("Omaha");
			_result.IsPotLimit = line.Contains("pot limit");
			_result.IsLimit = !_result.IsPotLimit.Value && line.Contains("fixed limit");
			_result.DatePlayed = SummaryTextHelper.ReadDate(line.Substring(stakes.Index));

			string stakesText = stakes.Groups[1].Value;
			double[] amounts = AmountRegex.Matches(stakesText).Cast<Match>().Select(x => ParseAmount(x.Value)).ToArray();
			if (amounts.Length < 2)
				throw new HandParsingException("Can't read the blinds of hand history", hh);
			// Three amounts are the ante, the small and the big blind.
			if (amounts.Length > 2)
				_result.Ante = amounts[0];
			SetStakes(amounts[amounts.Length - 2], amounts[amounts.Length - 1]);

			if (_result.IsTourney.Value)
			{
				int buyInIndex = line.IndexOf("buyIn:", StringComparison.Ordinal);
				int levelIndex = line.IndexOf(" level:", StringComparison.Ordinal);
				double[] buyIn = buyInIndex == -1 || levelIndex < buyInIndex
					? new double[0]
					: AmountRegex.Matches(line.Substring(buyInIndex, levelIndex - buyInIndex)).Cast<Match>().Select(x => ParseAmount(x.Value)).ToArray();
				_result.TournamentInfo = new TournamentInfoParsedData
				{
					BuyIn = buyIn.Length > 0 ? buyIn[0] : 0,
					Rake = buyIn.Length > 1 ? buyIn[buyIn.Length - 1] : 0,
					Bounty = buyIn.Length > 2 ? buyIn[1] : 0,
				};
			}
			else
				_result.Currency = SummaryTextHelper.ReadCurrency(stakesText) ?? Currencies.EUR;
		}

		/// <summary>
		/// A tournament's table is named "Name(tournament id)#table number".
		/// </summary>
		protected override void ReadTable(string line, string hh)
		{
			base.ReadTable(line, hh);
			Match tournament = TournamentIdRegex.Match(_result.TableName);
			if (_result.TournamentInfo != null && tournament.Success)
			{
				_result.TournamentInfo.TournamentId = long.Parse(tournament.Groups[1].Value, CultureInfo.InvariantCulture);
				_result.TableNumber = int.Parse(tournament.Groups[2].Value, CultureInfo.InvariantCulture);
			}
		}

		protected override Streets? ReadStreet(string line)
		{
			return line.Contains("PRE-FLOP") ? Streets.Preflop : line.Contains("ANTE/BLINDS") ? (Streets?)null : base.ReadStreet(line);
		}
	}
}
