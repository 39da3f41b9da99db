/*
 * Turns a PokerTracker 4 export into summary data for whichever room its Site line names, with
 * IsImportedFromPT4 set and USD until a price shows another currency. Each line's value is the
 * text after its first ': '. Buyin and Fee are added into one price, and Game and Table Type can
 * mark a satellite. Each player row adds a player, with their rebuys counted as extra entries.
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
	/// Reads tournament summaries exported by PokerTracker 4 for any room:
	/// <code>
	/// PokerTracker 4 Tournament Summary
	/// Site: PokerStars
	/// Tournament #: 123456789
	/// Started: 2020/01/31 20:00:00
	/// Buyin: $10
	/// Fee: $1
	/// Place: 1, Player: nick, Won: $300, Rebuys: 0, Addons: 0,
	/// </code>
	/// The hero is not marked: the builder picks the configured hero among the players.
	/// </summary>
	public class PokerTrackerSummaryParser : ITournamentSummaryParser
	{
		private static readonly Regex HeaderRegex = new Regex(@"^PokerTracker \d+ Tournament Summary");
		/// <summary>
		/// Rebuys and Addons are optional. 'Place: 1, Player: nick, Won: $300, Rebuys: 0, Addons:
		/// 0,' gives place 1, nickname 'nick', prize text '$300' and 0 rebuys.
		/// </summary>
		private static readonly Regex PlayerRegex = new Regex(@"^Place: (\d+), Player: (.*), Won: ([^,]*),(?: Rebuys: (\d+),)?(?: Addons: (\d+),)?");

		public bool CanParse(string summaryText)
		{
			return summaryText != null && HeaderRegex.IsMatch(summaryText.TrimStart('\uFEFF', ' ', '\t', '\r', '\n'));
		}

		public bool IsTournamentSummary(string fileName)
		{
			// Both checks ignore case: the name must start with PokerTracker and contain Summary
			// anywhere.
			return fileName != null && fileName.StartsWith("PokerTracker", StringComparison.OrdinalIgnoreCase) && fileName.IndexOf("Summary", StringComparison.OrdinalIgnoreCase) != -1;
		}

		public DateTime? ParseDateTime(string summaryText)
		{
			int started = summaryText.IndexOf("Started:", StringComparison.Ordinal);
			return started == -1 ? null : SummaryTextHelper.ReadDate(summaryText.Substring(started));
		}

		public TournamentSummaryParseData Parse(List<string> strokes)
		{
			var data = new TournamentSummaryParseData { IsImportedFromPT4 = true, Currency = Currencies.USD };

			foreach (string stroke in strokes)
			{
				string line = stroke.Trim('\uFEFF', ' ', '\t', '\r', '\n');
				// The text after the first ': ', such as '123456789' from 'Tournament #:
				// 123456789'; empty when the line has no ': '.
				string value = line.Contains(": ") ? line.Substring(line.IndexOf(": ", StringComparison.Ordinal) + 2).Trim() : string.Empty;
				Match match;

				if (line.StartsWith("Site:", StringComparison.Ordinal))
					data.Room = RoomFromSiteName(value);
				else if (line.StartsWith("Tournament #:", StringComparison.Ordinal))
					data.TournamentId = long.Parse(value, CultureInfo.InvariantCulture);
				else if (line.StartsWith("Started:", StringComparison.Ordinal))
					data.StartDate = SummaryTextHelper.ReadDate(value);
				else if (line.StartsWith("Buyin:", StringComparison.Ordinal) || line.StartsWith("Fee:", StringComparison.Ordinal))
				{
					// Buyin and Fee lines both add to the running total, so '$10' and then '$1'
					// give 11 whichever comes first.
					data.BuyInWithRake = (data.BuyInWithRake + value.ReadDouble()).RoundDeviation();
					data.Currency = SummaryTextHelper.ReadCurrency(value) ?? data.Currency;
				}
				else if (line.StartsWith("Game:", StringComparison.Ordinal) || line.StartsWith("Table Type:", StringComparison.Ordinal))
					data.IsSatellite |= value.IndexOf("Satellite", StringComparison.OrdinalIgnoreCase) != -1;
				else if ((match = PlayerRegex.Match(line)).Success)
				{
					int place = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
					data.PlayerDatas.Add(new PlayerTournamentSummaryParseData
					{
						// Place 0 means still playing.
						Place = place == 0 ? (int?)null : place,
						Nickname = match.Groups[2].Value,
						Prize = match.Groups[3].Value.ReadDouble(),
						EntriesCount = 1 + (match.Groups[4].Success ? int.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture) : 0),
					});
				}
			}

			return data;
		}

		/// <summary>
		/// The room whose name the site's name holds, spaces and case aside ("888poker" is Pacific);
		/// Unrecognized for any other.
		/// </summary>
		private static Rooms RoomFromSiteName(string site)
		{
			// With spaces removed and lower case, a site written 'Poker Stars' and a room whose
			// full name is PokerStars both become 'pokerstars' and match.
			string name = site.Replace(" ", "").ToLowerInvariant();
			if (name.Contains("888"))
				return Rooms.Pacific;
			// The first room in AllRooms whose reduced full name is contained in the site name
			// wins, so that order decides between rooms whose names contain one another. With no
			// match, FirstOrDefault returns the enum's default value.
			return RoomsHelper.AllRooms.FirstOrDefault(x => name.Contains(x.FullName().Replace(" ", "").ToLowerInvariant()));
		}
	}
}
