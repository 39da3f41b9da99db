using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Fluent;

namespace ZenreVex.ParseAndProcess.Parsers
{
	/// <summary>
	/// The hand history formats the program reads and what they share: each room's parser is
	/// found by the first line of a hand (iPoker by its XML), and hands converted from other rooms
	/// come in one of these formats too.
	/// </summary>
	public static class HhParsers
	{
		/// <summary>
		/// Reads a hand in whichever format it is written; null when the format is not known.
		/// Throws HandParsingException when the text can't be read.
		/// </summary>
		public static HandParseResult Parse(string hh)
		{
			string firstLine = FirstLine(hh);
			if (PokerStarsHhParser.IsHandStart(firstLine))
				return new PokerStarsHhParser().Parse(hh);
			if (WpnHhParser.IsHandStart(firstLine))
				return new WpnHhParser().Parse(hh);
			if (WinamaxHhParser.IsHandStart(firstLine))
				return new WinamaxHhParser().Parse(hh);
			if (PartyHhParser.IsHandStart(firstLine))
				return new PartyHhParser().Parse(hh);
			if (PacificHhParser.IsHandStart(firstLine))
				return new PacificHhParser().Parse(hh);
			if (IPokerHhParser.CanParse(hh))
				return new IPokerHhParser().Parse(hh);
			return null;
		}

		/// <summary>
		/// The line a hand of one of the plain text formats starts with.
		/// </summary>
		public static bool IsHandStart(string line)
		{
			return PokerStarsHhParser.IsHandStart(line) || WpnHhParser.IsHandStart(line) || WinamaxHhParser.IsHandStart(line)
				|| PartyHhParser.IsHandStart(line) || PacificHhParser.IsHandStart(line);
		}

		/// <summary>
		/// The hands of a hand history file's text: the games of an iPoker session each with the
		/// session's header, otherwise the text cut where a hand starts. Text before the first hand
		/// is dropped.
		/// </summary>
		public static IEnumerable<string> SplitHands(string text)
		{
			if (IPokerHhParser.CanParse(text))
			{
				foreach (string hand in IPokerHhParser.SplitSession(text))
					yield return hand;
				yield break;
			}

			var lines = new List<string>();
			foreach (string line in text.Split('\n'))
			{
				string trimmed = line.Trim('\uFEFF', ' ', '\t', '\r');
				if (IsHandStart(trimmed))
				{
					if (lines.Count > 0)
						yield return string.Join("\n", lines).Trim();
					lines.Clear();
				}

				if (lines.Count > 0 || IsHandStart(trimmed))
					lines.Add(line.TrimEnd('\r'));
			}

			if (lines.Count > 0)
				yield return string.Join("\n", lines).Trim();
		}

		public static string FirstLine(string hh)
		{
			if (string.IsNullOrWhiteSpace(hh))
				return string.Empty;

			string text = hh.TrimStart('\uFEFF', ' ', '\t', '\r', '\n');
			int lineEnd = text.IndexOf('\n');
			return (lineEnd == -1 ? text : text.Substring(0, lineEnd)).Trim();
		}

		/// <summary>
		/// The lines of a hand, trimmed, empty ones left out.
		/// </summary>
		public static List<string> GetLines(string hh)
		{
			return hh.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(x => x.Trim('\uFEFF', ' ', '\t'))
				.Where(x => x.Length > 0)
				.ToList();
		}

		/// <summary>
		/// The two stakes of a game: its blinds, or for a limit game its small and big bets.
		/// </summary>
		public static void SetStakes(HandParseResult result, double small, double big)
		{
			if (result.IsLimit == true)
			{
				// The stakes of a limit game are its small and big bets, not its blinds.
				LimitHoldemBlinds blinds = LimitHoldemBlindsHelper.GetBlinds(big, small);
				result.SmallBetAmount = small;
				result.BigBetAmount = big;
				result.SBAmount = blinds.SbAmount;
				result.BBAmount = blinds.BbAmount;
			}
			else
			{
				result.SBAmount = small;
				result.BBAmount = big;
			}
		}

		/// <summary>
		/// An amount as the rooms write it: "1,500", "0.25" or, with a decimal comma, "0,25"; a comma
		/// followed by three digits groups thousands.
		/// </summary>
		public static double ParseAmount(string amount)
		{
			Match number = Regex.Match(amount ?? string.Empty, @"\d[\d.,]*");
			if (!number.Success)
				return 0;

			string text = number.Value.TrimEnd('.', ',');
			int comma = text.LastIndexOf(',');
			if (comma != -1 && text.IndexOf('.') == -1 && text.Length - comma - 1 != 3)
				text = text.Substring(0, comma).Replace(",", "") + "." + text.Substring(comma + 1);
			return double.Parse(text.Replace(",", ""), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// For rooms that do not write uncalled bets back: on the last street played (what each
		/// player put in on it), what the biggest bettor put in above everybody else goes back to
		/// him.
		/// </summary>
		public static void ReturnUncalledBet(Dictionary<string, double> onLastStreet, Dictionary<string, PlayerParsedData> players)
		{
			if (onLastStreet.Count == 0)
				return;

			KeyValuePair<string, double> top = onLastStreet.OrderByDescending(x => x.Value).First();
			double second = onLastStreet.Where(x => x.Key != top.Key).Select(x => x.Value).DefaultIfEmpty(0).Max();
			if (top.Value > second)
				players[top.Key].UncalledBetReturned += (top.Value - second).RoundDeviation();
		}

		/// <summary>
		/// Cards written with spaces or commas ("[ 5c, 9h, Jd ]") together: "5c9hJd".
		/// </summary>
		public static string JoinCards(string cards)
		{
			return Regex.Replace(cards ?? string.Empty, @"[\s,\[\]]", "");
		}
	}
}
