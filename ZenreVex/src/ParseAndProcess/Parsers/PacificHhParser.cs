/*
 * Reads the four header lines of an 888 hand for the Party body parser it extends. It sets the
 * game number, the Zoom flag from 'Snap Poker', game kind, date, stakes, tournament id and price,
 * and table name and size. Tournament and cash hands are told apart by whether the table line
 * holds 'Tournament #'. Tournaments read blinds and price from the text here, while cash stakes go
 * to ReadCashStakes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ZenreVex.ParseAndProcess.Entities.ParseParts;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess.Parsers
{
	/// <summary>
	/// Reads an 888 (Pacific) hand: "#Game No : 346578901",
	/// "***** 888poker Hand History for Game 346578901 *****",
	/// "$0.01/$0.02 Blinds No Limit Holdem - *** 13 07 2013 12:00:00" (a tournament's blinds carry
	/// no currency), "Table Aachen 6 Max (Real Money)" (a tournament's:
	/// "Tournament #12345678 $1 + $0.10 - Table #1 9 Max (Real Money)"), then the body as Party
	/// writes it.
	/// </summary>
	public class PacificHhParser : PartyHhParser
	{
		private static readonly Regex StartRegex = new Regex(@"^#Game No\s*:\s*(\d+)");
		private static readonly Regex DateRegex = new Regex(@"(\d{2}) (\d{2}) (\d{4}) (\d{1,2}):(\d{2}):(\d{2})");
		private static readonly Regex TableSizeRegex = new Regex(@"(\d+) Max");
		private static readonly Regex TournamentRegex = new Regex(@"Tournament #(\d+)");

		protected override Rooms Room => Rooms.Pacific;

		public new static bool CanParse(string hh)
		{
			return IsHandStart(HhParsers.FirstLine(hh));
		}

		public new static bool IsHandStart(string line)
		{
			return StartRegex.IsMatch(line);
		}

		protected override int ReadHeader(List<string> lines, string hh)
		{
			if (lines.Count < 5)
				throw new HandParsingException("Hand history is too short", hh);

			_result.GameNumber = long.Parse(StartRegex.Match(lines[0]).Groups[1].Value, CultureInfo.InvariantCulture);
			_result.IsZoom = lines[1].Contains("Snap Poker");
			string game = lines[2];
			string table = lines[3];
			ReadGameKind(game, "No Limit", "Pot Limit", "Limit");

			// Without a date match, DatePlayed is left as it was.
			Match date = DateRegex.Match(game);
			if (date.Success)
				_result.DatePlayed = DateTime.ParseExact(date.Value, "dd MM yyyy H:mm:ss", CultureInfo.InvariantCulture);

			Match tournament = TournamentRegex.Match(table);
			_result.IsTourney = tournament.Success;
			if (tournament.Success)
			{
				// Only the text before ' Blinds' is read. If that text is missing the substring is
				// empty, fewer than two amounts are found, and the hand is refused.
				List<double> stakes = ReadAmounts(game.Substring(0, Math.Max(0, game.IndexOf(" Blinds", StringComparison.Ordinal))));
				if (stakes.Count < 2)
					throw new HandParsingException("Can't read the blinds of the tournament hand", hh);
				HhParsers.SetStakes(_result, stakes[0], stakes[1]);

				// "$1 + $0.10" between the tournament's number and the table.
				int tableIndex = table.IndexOf(" - Table", StringComparison.Ordinal);
				// For 'Tournament #12345678 $1 + $0.10 - Table #1' this gives ' $1 + $0.10 ', so
				// the amounts are 1 and 0.1. With no ' - Table' the text is empty.
				string buyIn = tableIndex == -1 ? string.Empty : table.Substring(tournament.Index + tournament.Length, tableIndex - tournament.Index - tournament.Length);
				List<double> amounts = ReadAmounts(buyIn);
				// Two amounts give buy-in and rake; three give buy-in, bounty and rake, with the
				// last amount always taken as rake.
				_result.TournamentInfo = new TournamentInfoParsedData
				{
					TournamentId = long.Parse(tournament.Groups[1].Value, CultureInfo.InvariantCulture),
					BuyIn = amounts.Count > 0 ? amounts[0] : 0,
					Rake = amounts.Count > 1 ? amounts[amounts.Count - 1] : 0,
					Bounty = amounts.Count > 2 ? amounts[1] : 0,
				};
			}
			else
				ReadCashStakes(game, hh);

			// A tournament's table line is cut to start at 'Table', so ReadTableLine sees 'Table
			// #1 9 Max (Real Money)'.
			ReadTableLine(tournament.Success ? table.Substring(table.IndexOf("Table", tournament.Index, StringComparison.Ordinal)) : table);
			Match size = TableSizeRegex.Match(table);
			if (size.Success)
			{
				_result.TableSize = int.Parse(size.Groups[1].Value, CultureInfo.InvariantCulture);
				// For '6 Max' the size is 6, and that text is taken out of the name ReadTableLine
				// set.
				_result.TableName = _result.TableName.Replace(size.Value, string.Empty).Trim();
			}

			return 4;
		}
	}
}
