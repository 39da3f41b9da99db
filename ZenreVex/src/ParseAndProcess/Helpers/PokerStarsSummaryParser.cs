/*
 * Turns the lines of a PokerStars tournament summary into parse data with every listed player. It
 * then marks as hero the player whose place equals the 'You finished in' line. Lines are tried in
 * a fixed branch order (id and satellite flag, buy-in, start date, hero place, re-entries), and
 * any other line is tried as a player row. Currency and hero are settled only after the loop,
 * since their lines can come in any order; USD is used when no currency was read.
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
	/// Reads PokerStars tournament summaries:
	/// <code>
	/// PokerStars Tournament #2345678901, No Limit Hold'em
	/// Buy-In: $0.98/$1.00/$0.12 USD            (prize pool part / bounty / rake)
	/// 180 players
	/// Tournament started 2020/01/31 20:00:00 CET [2020/01/31 14:00:00 ET]
	///   1: nick (Country), $68.04 (27%)
	///   7: hero (Country),
	/// You finished in 7th place.
	/// You made 2 re-entries and received a total of $5.04.
	/// </code>
	/// Files are named like "TS20200131 T2345678901 No Limit Hold'em $0.98 + $1 + $0.12.txt".
	/// </summary>
	public class PokerStarsSummaryParser : ITournamentSummaryParser
	{
		private static readonly Regex FileNameRegex = new Regex(@"^TS\d{8} T\d+");
		/// <summary>
		/// Matches a row such as '1: nick (Country), $68.04 (27%)' into place 1, nickname 'nick'
		/// and result '$68.04 (27%)'. The hero's row '7: hero (Country),' leaves the result empty.
		/// </summary>
		private static readonly Regex PlaceRegex = new Regex(@"^(\d+): (.+?) \([^()]*\)(?:,\s*(.*))?$");
		private static readonly Regex HeroPlaceRegex = new Regex(@"^You finished in (\d+)");
		private static readonly Regex ReEntriesRegex = new Regex(@"^You made (\d+) re-?entr");

		public bool CanParse(string summaryText)
		{
			return summaryText != null && summaryText.TrimStart('\uFEFF', ' ', '\t', '\r', '\n').StartsWith("PokerStars Tournament #", StringComparison.Ordinal);
		}

		public bool IsTournamentSummary(string fileName)
		{
			return fileName != null && FileNameRegex.IsMatch(fileName);
		}

		public DateTime? ParseDateTime(string summaryText)
		{
			int started = summaryText.IndexOf("Tournament started", StringComparison.Ordinal);
			// Reading starts at 'Tournament started', so no earlier text is taken for the date;
			// without that phrase the result is null.
			return started == -1 ? null : SummaryTextHelper.ReadDate(summaryText.Substring(started));
		}

		public TournamentSummaryParseData Parse(List<string> strokes)
		{
			var data = new TournamentSummaryParseData { Room = Rooms.PokerStars };
			int? heroPlace = null;
			int reEntries = 0;
			Currencies? currency = null;

			foreach (string stroke in strokes)
			{
				string line = stroke.Trim('\uFEFF', ' ', '\t', '\r', '\n');
				Match match;
				if (line.StartsWith("PokerStars Tournament #", StringComparison.Ordinal))
				{
					data.TournamentId = long.Parse(Regex.Match(line, @"#(\d+)").Groups[1].Value, CultureInfo.InvariantCulture);
					data.IsSatellite |= line.Contains("Satellite");
				}
				else if (line.StartsWith("Buy-In:", StringComparison.Ordinal))
				{
					// Every part of the price counts: prize pool part, bounty, rake.
					data.BuyInWithRake = line.Substring("Buy-In:".Length).Split('/').Sum(x => x.ReadDouble()).RoundDeviation();
					// FPP or SC in the price marks a points tournament; otherwise the currency is
					// read from the price and may stay null.
					currency = line.Contains("FPP") || line.Contains("SC") ? Currencies.Points : SummaryTextHelper.ReadCurrency(line);
				}
				else if (line.StartsWith("Tournament started", StringComparison.Ordinal))
					data.StartDate = SummaryTextHelper.ReadDate(line);
				else if ((match = HeroPlaceRegex.Match(line)).Success)
					heroPlace = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
				else if ((match = ReEntriesRegex.Match(line)).Success)
					reEntries = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
				else if ((match = PlaceRegex.Match(line)).Success)
				{
					// A row whose result starts with 'still playing' gets a null place, and any
					// 'qualified' or 'Target Tournament' result marks a satellite.
					string result = match.Groups[3].Value;
					data.IsSatellite |= result.Contains("qualified") || result.Contains("Target Tournament");
					data.PlayerDatas.Add(new PlayerTournamentSummaryParseData
					{
						Place = result.StartsWith("still playing", StringComparison.Ordinal) ? (int?)null : int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture),
						Nickname = match.Groups[2].Value,
						Prize = result.ReadDouble(),
					});
				}
			}

			data.Currency = currency ?? Currencies.USD;
			// A hero who is still playing has no 'You finished in' line, so heroPlace stays null
			// and nobody is marked, since null places never match.
			PlayerTournamentSummaryParseData hero = data.PlayerDatas.FirstOrDefault(x => x.Place != null && x.Place == heroPlace);
			if (hero != null)
			{
				hero.IsHero = true;
				// The first entry plus the re-entries: 'You made 2 re-entries' gives 3.
				hero.EntriesCount = 1 + reEntries;
			}

			return data;
		}
	}
}
