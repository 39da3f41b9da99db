/*
 * Turns a Winamax summary into parse data holding one hero player, with Winamax as the room and
 * EUR until the buy-in names another currency. Lines are read as 'label : value' where that
 * applies. The hero object is filled as its lines arrive and is added only at the end, and only
 * when a Player line gave it a nickname.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess.Helpers
{
	/// <summary>
	/// Reads Winamax tournament summaries, which tell the hero's result only:
	/// <code>
	/// Winamax Poker - Tournament summary : No Limit Hold'em Monster Stack(123456789)
	/// Player : hero
	/// Buy-In : 4.50€ + 0.50€                   (or Freeroll, Ticket...)
	/// Your rebuys : 2
	/// Registered players : 2500
	/// Tournament started 2020/01/31 20:00:00 UTC
	/// You finished in 123rd place
	/// You won 12.50€
	/// </code>
	/// Files are named like "20200131_Monster Stack(123456789)_real_holdem_no-limit_summary.txt".
	/// </summary>
	public class WinamaxSummaryParser : ITournamentSummaryParser
	{
		/// <summary>
		/// Requires a parenthesized number followed by an underscore and, anywhere after it,
		/// 'summary.txt' at the end of the name; case is ignored.
		/// </summary>
		private static readonly Regex FileNameRegex = new Regex(@"\(\d+\)_.*summary\.txt$", RegexOptions.IgnoreCase);
		private static readonly Regex HeaderRegex = new Regex(@"\((\d+)\)");
		private static readonly Regex NumberRegex = new Regex(@"\d+");

		public bool CanParse(string summaryText)
		{
			return summaryText != null && summaryText.TrimStart('\uFEFF', ' ', '\t', '\r', '\n').StartsWith("Winamax Poker - Tournament summary", StringComparison.Ordinal);
		}

		public bool IsTournamentSummary(string fileName)
		{
			return fileName != null && FileNameRegex.IsMatch(fileName);
		}

		public DateTime? ParseDateTime(string summaryText)
		{
			int started = summaryText.IndexOf("Tournament started", StringComparison.Ordinal);
			return started == -1 ? null : SummaryTextHelper.ReadDate(summaryText.Substring(started));
		}

		public TournamentSummaryParseData Parse(List<string> strokes)
		{
			var data = new TournamentSummaryParseData { Room = Rooms.Winamax, Currency = Currencies.EUR };
			var hero = new PlayerTournamentSummaryParseData { IsHero = true };

			foreach (string stroke in strokes)
			{
				string line = stroke.Trim('\uFEFF', ' ', '\t', '\r', '\n');
				// The text after the first ' : ', such as 'hero' from 'Player : hero'; empty for
				// lines without it.
				string value = line.Contains(" : ") ? line.Substring(line.IndexOf(" : ", StringComparison.Ordinal) + 3).Trim() : string.Empty;

				if (line.StartsWith("Winamax Poker - Tournament summary", StringComparison.Ordinal))
				{
					MatchCollection ids = HeaderRegex.Matches(line);
					// The last parenthesized number is taken as the id, so digits in parentheses
					// inside the tournament's name are not mistaken for it.
					data.TournamentId = long.Parse(ids[ids.Count - 1].Groups[1].Value, CultureInfo.InvariantCulture);
				}
				else if (line.StartsWith("Player :", StringComparison.Ordinal))
					hero.Nickname = value;
				else if (line.StartsWith("Buy-In :", StringComparison.Ordinal))
				{
					// "4.50€ + 0.50€": prize pool part and rake; a freeroll or a ticket entry costs nothing.
					data.BuyInWithRake = value.Split('+').Sum(x => x.ReadDouble()).RoundDeviation();
					data.Currency = SummaryTextHelper.ReadCurrency(value) ?? data.Currency;
				}
				else if (line.StartsWith("Your rebuys :", StringComparison.Ordinal))
					hero.EntriesCount += int.Parse(value, CultureInfo.InvariantCulture);
				else if (line.StartsWith("Tournament started", StringComparison.Ordinal))
					data.StartDate = SummaryTextHelper.ReadDate(line);
				else if (line.StartsWith("You finished in", StringComparison.Ordinal))
				{
					Match place = NumberRegex.Match(line);
					// Takes the first run of digits, so '123rd place' gives 123; a line without
					// digits leaves the place null.
					hero.Place = place.Success ? int.Parse(place.Value, CultureInfo.InvariantCulture) : (int?)null;
				}
				else if (line.StartsWith("You won", StringComparison.Ordinal))
				{
					hero.Prize = line.ReadDouble();
					// A won ticket marks the tournament as a satellite.
					data.IsSatellite |= line.Contains("Ticket");
				}
			}

			// Without a Player line the hero is never added, and the data holds no players.
			if (hero.Nickname != null)
				data.PlayerDatas.Add(hero);
			return data;
		}
	}
}
