/*
 * Turns the lines of a Pacific tournament summary into parse data for the hero alone, with Pacific
 * as the room and USD until a price or prize names another currency. CanParse checks the text's
 * header and IsTournamentSummary checks the file name, so either can select this parser before
 * Parse runs. The line-by-line pass collects the id, the summed buy-in, rebuys and add-ons per
 * nickname, and the hero's finish. The extra entries are added to the player only after all lines
 * are read.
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
	/// Reads Pacific (888poker) tournament summaries, which tell the hero's result only and no date:
	/// <code>
	/// ***** Cassava Tournament Summary *****
	/// Tournament ID: 123456789
	/// Buy-In: $10 + $1                         (or Free)
	/// hero performed 2 rebuys
	/// hero finished 5/120 and won $20
	/// </code>
	/// Files are named "... Summary.txt".
	/// </summary>
	public class PacificSummaryParser : ITournamentSummaryParser
	{
		private const string Header = "***** Cassava Tournament Summary *****";
		private static readonly Regex FinishedRegex = new Regex(@"^(.+) finished (\d+)/(\d+)(?: and won (.+))?$");
		private static readonly Regex RebuysRegex = new Regex(@"^(.+) performed (\d+) (?:rebuys?|add-ons?)$");

		public bool CanParse(string summaryText)
		{
			// A leading byte order mark and whitespace are skipped, so a BOM-prefixed file still
			// matches the header exactly.
			return summaryText != null && summaryText.TrimStart('\uFEFF', ' ', '\t', '\r', '\n').StartsWith(Header, StringComparison.Ordinal);
		}

		public bool IsTournamentSummary(string fileName)
		{
			return fileName != null && fileName.EndsWith(" Summary.txt", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The first date in the text; the room's summaries usually carry none, which gives null.
		/// </summary>
		public DateTime? ParseDateTime(string summaryText)
		{
			return SummaryTextHelper.ReadDate(summaryText);
		}

		public TournamentSummaryParseData Parse(List<string> strokes)
		{
			var data = new TournamentSummaryParseData { Room = Rooms.Pacific, Currency = Currencies.USD };
			var extraEntries = new Dictionary<string, int>();

			foreach (string stroke in strokes)
			{
				string line = stroke.Trim('\uFEFF', ' ', '\t', '\r', '\n');
				Match match;
				if (line.StartsWith("Tournament ID:", StringComparison.OrdinalIgnoreCase))
					data.TournamentId = long.Parse(Regex.Match(line, @"\d+").Value, CultureInfo.InvariantCulture);
				else if (line.StartsWith("Buy-In:", StringComparison.OrdinalIgnoreCase))
				{
					string price = line.Substring("Buy-In:".Length);
					// Each '+'-separated part is read as a number and the parts are summed, so
					// '$10 + $1' gives 11.
					data.BuyInWithRake = price.Split('+').Sum(x => x.ReadDouble()).RoundDeviation();
					data.Currency = SummaryTextHelper.ReadCurrency(price) ?? data.Currency;
				}
				else if ((match = RebuysRegex.Match(line)).Success)
				{
					// Counts for one nickname accumulate, so a '2 rebuys' line and a '1 add-on'
					// line give 3; a missing key starts at 0.
					extraEntries.TryGetValue(match.Groups[1].Value, out int count);
					extraEntries[match.Groups[1].Value] = count + int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
				}
				else if ((match = FinishedRegex.Match(line)).Success)
				{
					data.PlayerDatas.Add(new PlayerTournamentSummaryParseData
					{
						Nickname = match.Groups[1].Value,
						IsHero = true,
						Place = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture),
						Prize = match.Groups[4].Value.ReadDouble(),
					});
					if (match.Groups[4].Success)
						data.Currency = SummaryTextHelper.ReadCurrency(match.Groups[4].Value) ?? data.Currency;
				}
			}

			// This runs after the loop because a rebuy line may come before or after the finish
			// line that creates the player.
			foreach (PlayerTournamentSummaryParseData player in data.PlayerDatas.Where(x => extraEntries.ContainsKey(x.Nickname)))
				player.EntriesCount += extraEntries[player.Nickname];
			return data;
		}
	}
}
