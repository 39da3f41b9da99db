using System;
using System.Globalization;
using System.Text.RegularExpressions;
using ZenreVex.ParseAndProcess.Entities.ParseParts;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess.Parsers
{
	/// <summary>
	/// Reads a hand of the Winning Poker Network, whose text follows the PokerStars layout after
	/// its own first line:
	/// "Game Hand #123 - Holdem(No Limit) - $0.01/$0.02 - 2017/01/01 12:00:00 UTC", or for a
	/// tournament "Game Hand #123 - Tournament #456 - Holdem(No Limit) - Level 1 (10.00/20.00) - ...".
	/// </summary>
	public class WpnHhParser : PokerStarsHhParser
	{
		private static readonly Regex HeaderRegex = new Regex(@"^Game Hand #(\d+)");
		private static readonly Regex CashStakesRegex = new Regex(@"([^\s\d]*)(\d[\d.,]*)/([^\s\d]*)(\d[\d.,]*)");
		private static readonly Regex LevelStakesRegex = new Regex(@"\((\d[\d.,]*)/(\d[\d.,]*)\)");
		private static readonly Regex TournamentRegex = new Regex(@"Tournament #(\d+)");

		protected override Rooms Room => Rooms.WinningPokerNetwork;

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
			return HeaderRegex.IsMatch(line);
		}

		protected override void ReadHeader(string line, string hh)
		{
			string[] parts = line.Split(new[] { " - " }, StringSplitOptions.None);
			Match tournament = TournamentRegex.Match(line);
			_result.GameNumber = long.Parse(HeaderRegex.Match(line).Groups[1].Value, CultureInfo.InvariantCulture);
			_result.IsTourney = tournament.Success;
			_result.IsOmaha = line.Contains("Omaha");
			_result.IsPotLimit = line.Contains("(Pot Limit)");
			_result.IsLimit = line.Contains("(Fix Limit)") || line.Contains("(Fixed Limit)") || line.Contains("(Limit)");
			_result.DatePlayed = SummaryTextHelper.ReadDate(parts[parts.Length - 1]);

			if (tournament.Success)
			{
				Match level = LevelStakesRegex.Match(line);
				if (!level.Success)
					throw new HandParsingException("Can't read the blinds of the tournament hand", hh);
				SetStakes(ParseAmount(level.Groups[1].Value), ParseAmount(level.Groups[2].Value));
				_result.TournamentInfo = new TournamentInfoParsedData { TournamentId = long.Parse(tournament.Groups[1].Value, CultureInfo.InvariantCulture) };
				return;
			}

			// The stakes are the part before the date.
			Match stakes = parts.Length > 2 ? CashStakesRegex.Match(parts[parts.Length - 2]) : Match.Empty;
			if (!stakes.Success)
				throw new HandParsingException("Can't read the first line of hand history", hh);
			SetStakes(ParseAmount(stakes.Groups[2].Value), ParseAmount(stakes.Groups[4].Value));
			_result.Currency = SummaryTextHelper.ReadCurrency(stakes.Groups[1].Value) ?? Currencies.USD;
		}
	}
}
