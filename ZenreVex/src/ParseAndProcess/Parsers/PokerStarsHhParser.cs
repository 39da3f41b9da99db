using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Entities.ParseParts;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess.Parsers
{
	/// <summary>
	/// Reads one hand written in the PokerStars text format (also used by converters for other
	/// rooms, whose table names then start with the room's abbreviation and an underscore):
	/// the header line, the table line, the seats, the posts, then the streets' actions, the
	/// showdown and the summary. WPN and Winamax write the same layout with their own first and
	/// table lines, so their parsers derive from this one.
	/// </summary>
	public class PokerStarsHhParser
	{
		private static readonly Regex HandNumberRegex = new Regex(@"(?:Hand|Game) #(\d+)");
		private static readonly Regex StakesRegex = new Regex(@"\(([^()/\d]*)(\d[\d.,]*)/([^()/\d]*)(\d[\d.,]*)(?:\s+([A-Z]{3}))?\)");
		private static readonly Regex DateRegex = new Regex(@"\d{4}/\d{1,2}/\d{1,2}\s+\d{1,2}:\d{2}:\d{2}");
		private static readonly Regex TableRegex = new Regex(@"^Table:? '(.+)' (\d+)-max.*Seat #(\d+) is the button");
		private static readonly Regex AmountRegex = new Regex(@"\d[\d,]*(?:\.\d+)?");
		private static readonly Regex CardsRegex = new Regex(@"\[([^\]]*)\]");

		protected HandParseResult _result;
		protected readonly Dictionary<string, PlayerParsedData> _players = new Dictionary<string, PlayerParsedData>();
		private readonly Dictionary<string, double> _onStreet = new Dictionary<string, double>();
		/// <summary>
		/// What each player put in on the last street that had a post or an action.
		/// </summary>
		private readonly Dictionary<string, double> _onLastStreetPlayed = new Dictionary<string, double>();
		private StreetParsedData _lastStreetPlayed;
		private bool _hasUncalledBetLine;
		private StreetParsedData _street;
		private int _postsCount;

		/// <summary>
		/// The room whose format this parser reads.
		/// </summary>
		protected virtual Rooms Room => Rooms.PokerStars;

		/// <summary>
		/// What stands between a player's nickname and his action ("nick: folds").
		/// </summary>
		protected virtual string ActionSeparator => ": ";

		public static bool CanParse(string hh)
		{
			return IsHandStart(HhParsers.FirstLine(hh));
		}

		/// <summary>
		/// The first line of a hand of this format.
		/// </summary>
		public static bool IsHandStart(string line)
		{
			return line.StartsWith("PokerStars ", StringComparison.Ordinal) && HandNumberRegex.IsMatch(line);
		}

		/// <summary>
		/// Throws HandParsingException when the text is not a whole hand.
		/// </summary>
		public HandParseResult Parse(string hh)
		{
			try
			{
				return ParseLines(hh);
			}
			catch (HandParsingException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new HandParsingException("in PokerStarsHhParser.Parse", hh, e);
			}
		}

		private HandParseResult ParseLines(string hh)
		{
			List<string> lines = hh.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(x => x.Trim('\uFEFF', ' ', '\t'))
				.Where(x => x.Length > 0)
				.ToList();
			if (lines.Count < 3)
				throw new HandParsingException("Hand history is too short", hh);

			_result = new HandParseResult { Hh = hh, Room = Room, HhFormatRoom = Room };
			ReadHeader(lines[0], hh);
			ReadTable(lines[1], hh);

			bool inSummary = false;
			foreach (string line in lines.Skip(2))
			{
				if (line.StartsWith("*** ", StringComparison.Ordinal))
					inSummary = ReadSectionStart(line) || inSummary;
				else if (inSummary)
					ReadSummaryLine(line);
				else if (_street == null && line.StartsWith("Seat ", StringComparison.Ordinal))
					ReadSeat(line);
				else
					ReadPlayerLine(line);
			}

			if (_result.PlayersParseData.Count == 0)
				throw new HandParsingException("No players in hand history", hh);

			if (!_hasUncalledBetLine)
				HhParsers.ReturnUncalledBet(_onLastStreetPlayed, _players);
			_result.PlayersParseData.Sort((x, y) => x.SeatNmb.CompareTo(y.SeatNmb));
			return _result;
		}

		protected virtual void ReadHeader(string line, string hh)
		{
			Match number = HandNumberRegex.Match(line);
			Match stakes = StakesRegex.Match(line);
			Match date = DateRegex.Match(line);
			if (!number.Success || !stakes.Success)
				throw new HandParsingException("Can't read the first line of hand history", hh);

			_result.GameNumber = long.Parse(number.Groups[1].Value, CultureInfo.InvariantCulture);
			_result.IsZoom = line.Contains(" Zoom ");
			_result.IsOmaha = line.Contains("Omaha");
			_result.IsPotLimit = line.Contains("Pot Limit");
			_result.IsLimit = !_result.IsPotLimit.Value && !line.Contains("No Limit") && line.Contains(" Limit");
			_result.IsTourney = line.Contains("Tournament #");
			if (date.Success)
				_result.DatePlayed = DateTime.ParseExact(Regex.Replace(date.Value, @"\s+", " "), "yyyy/M/d H:mm:ss", CultureInfo.InvariantCulture);

			SetStakes(ParseAmount(stakes.Groups[2].Value), ParseAmount(stakes.Groups[4].Value));

			if (_result.IsTourney.Value)
				_result.TournamentInfo = ReadTournamentInfo(line);
			else
				_result.Currency = SummaryTextHelper.ReadCurrency(stakes.Groups[5].Value + stakes.Groups[1].Value);
		}

		/// <summary>
		/// The two stakes of the header: the blinds, or for a limit game its small and big bets.
		/// </summary>
		protected void SetStakes(double small, double big)
		{
			HhParsers.SetStakes(_result, small, big);
		}

		/// <summary>
		/// "Tournament #123, $0.98+$1+$0.12 USD Hold'em..." gives buy-in 0.98, bounty 1 and rake
		/// 0.12; with two amounts there is no bounty; a freeroll has none.
		/// </summary>
		private static TournamentInfoParsedData ReadTournamentInfo(string line)
		{
			Match id = Regex.Match(line, @"Tournament #(\d+),?\s*");
			int gameIndex = new[] { "Hold'em", "Omaha" }.Select(x => line.IndexOf(x, StringComparison.Ordinal)).Where(x => x != -1).DefaultIfEmpty(-1).Min();
			string buyIn = gameIndex > id.Index + id.Length ? line.Substring(id.Index + id.Length, gameIndex - id.Index - id.Length) : string.Empty;
			List<double> amounts = AmountRegex.Matches(buyIn).Cast<Match>().Select(x => ParseAmount(x.Value)).ToList();

			return new TournamentInfoParsedData
			{
				TournamentId = long.Parse(id.Groups[1].Value, CultureInfo.InvariantCulture),
				BuyIn = amounts.Count > 0 ? amounts[0] : 0,
				Bounty = amounts.Count > 2 ? amounts[1] : 0,
				Rake = amounts.Count > 1 ? amounts[amounts.Count - 1] : 0,
			};
		}

		protected virtual void ReadTable(string line, string hh)
		{
			Match table = TableRegex.Match(line);
			if (!table.Success)
				throw new HandParsingException("Can't read the table line of hand history", hh);

			_result.TableName = table.Groups[1].Value;
			_result.TableSize = int.Parse(table.Groups[2].Value, CultureInfo.InvariantCulture);
			_result.ButtonSeatNmb = int.Parse(table.Groups[3].Value, CultureInfo.InvariantCulture);

			// A tournament table is named after the tournament and the table's number: "123456 7".
			if (_result.IsTourney == true && int.TryParse(_result.TableName.Split(' ').Last(), out int tableNumber))
				_result.TableNumber = tableNumber;

			Rooms? convertedFrom = PlanetConverterHelper.ReadRoomConvertedFrom(_result.TableName);
			if (convertedFrom != null)
			{
				_result.Room = convertedFrom.Value;
				_result.Converter = HhConverters.PlanetConverter;
			}
		}

		private void ReadSeat(string line)
		{
			bool isSittingOut = false;
			int outOfHand = line.IndexOf(" out of hand", StringComparison.Ordinal);
			if (outOfHand != -1)
			{
				line = line.Substring(0, outOfHand);
				isSittingOut = true;
			}
			else if (line.EndsWith(" is sitting out", StringComparison.Ordinal))
			{
				line = line.Substring(0, line.Length - " is sitting out".Length);
				isSittingOut = true;
			}

			if (line.IndexOf('(') == -1)
				return;

			PlayerParsedData player = new PlayerSeatReader().ReadPlayerOnSeat(new StringReader(line), true);
			player.IsSittingOut = isSittingOut;
			_players[player.Nickname] = player;
			_result.PlayersParseData.Add(player);
		}

		/// <summary>
		/// Returns true when the summary starts.
		/// </summary>
		private bool ReadSectionStart(string line)
		{
			if (line.Contains("SUMMARY"))
				return true;

			if (line.Contains("FIRST ") || line.Contains("SECOND "))
				_result.ContainsRunItTwice = true;
			// Only the first board of a hand run twice is followed.
			if (line.Contains("SECOND ") || line.Contains("SHOW DOWN"))
				return false;

			Streets? street = ReadStreet(line);
			if (street == null)
				return false;

			MatchCollection boards = CardsRegex.Matches(line);
			_street = new StreetParsedData
			{
				Street = street.Value,
				NewBoardCards = boards.Count > 0 ? boards[boards.Count - 1].Groups[1].Value.Replace(" ", "") : null,
			};
			_result.StreetsParseData.Add(_street);
			if (street != Streets.Preflop)
				_onStreet.Clear();
			return false;
		}

		/// <summary>
		/// The street a "*** ... ***" line starts, or null for other sections.
		/// </summary>
		protected virtual Streets? ReadStreet(string line)
		{
			return line.Contains("HOLE CARDS") ? Streets.Preflop
				: line.Contains("FLOP") ? Streets.Flop
				: line.Contains("TURN") ? Streets.Turn
				: line.Contains("RIVER") ? Streets.River
				: (Streets?)null;
		}

		private void ReadPlayerLine(string line)
		{
			if (line.StartsWith("Dealt to ", StringComparison.Ordinal))
			{
				Match cards = CardsRegex.Match(line);
				PlayerParsedData hero = cards.Success ? FindPlayerAtStart(line.Substring("Dealt to ".Length), out _) : null;
				if (hero != null && _result.HeroName == null)
				{
					_result.HeroName = hero.Nickname;
					hero.Cards = cards.Groups[1].Value.Replace(" ", "");
				}
				return;
			}

			if (line.StartsWith("Uncalled bet", StringComparison.Ordinal))
			{
				int to = line.LastIndexOf(" returned to ", StringComparison.Ordinal);
				if (to != -1 && _players.TryGetValue(line.Substring(to + " returned to ".Length), out PlayerParsedData returnedTo))
					returnedTo.UncalledBetReturned += line.ReadDouble();
				_hasUncalledBetLine = true;
				return;
			}

			PlayerParsedData player = FindPlayerAtStart(line, out string rest);
			if (player == null)
				return;

			if (rest.StartsWith(" collected ", StringComparison.Ordinal))
			{
				player.AmountCollected += rest.ReadDouble();
				return;
			}

			if (!rest.StartsWith(ActionSeparator, StringComparison.Ordinal))
				return;
			rest = rest.Substring(ActionSeparator.Length);

			if (rest.StartsWith("posts ", StringComparison.Ordinal))
				ReadPost(player, rest);
			else if (rest.StartsWith("shows [", StringComparison.Ordinal))
				ReadShownCards(player, rest);
			else if (_street != null)
				ReadAction(player, rest);
		}

		private void ReadPost(PlayerParsedData player, string post)
		{
			double amount = post.ReadDouble();
			// Some rooms of this format write "posts the small blind" and "posts ante".
			if (post.StartsWith("posts the ", StringComparison.Ordinal))
				post = "posts " + post.Substring("posts the ".Length);
			if (post.StartsWith("posts ante", StringComparison.Ordinal))
			{
				player.DeadMoneyPosted += amount;
				_result.Ante = Math.Max(_result.Ante ?? 0, amount);
				return;
			}

			if (player.BlindPostOrder == 0)
				player.BlindPostOrder = ++_postsCount;

			if (post.StartsWith("posts small & big blinds", StringComparison.Ordinal))
			{
				// The big blind part is live, the small blind part dead.
				double live = Math.Min(amount, _result.BBAmount ?? amount);
				player.BigBlindPosted += live;
				player.DeadMoneyPosted += amount - live;
				AddOnStreet(player, live);
			}
			else if (post.StartsWith("posts small blind", StringComparison.Ordinal))
			{
				player.SmallBlindPosted += amount;
				AddOnStreet(player, amount);
			}
			else if (post.StartsWith("posts big blind", StringComparison.Ordinal))
			{
				player.BigBlindPosted += amount;
				AddOnStreet(player, amount);
			}
		}

		private static void ReadShownCards(PlayerParsedData player, string text)
		{
			Match cards = CardsRegex.Match(text);
			if (cards.Success && player.Cards == null)
				player.Cards = cards.Groups[1].Value.Replace(" ", "");
		}

		private void ReadAction(PlayerParsedData player, string text)
		{
			ActionTypes type;
			double added = 0;
			if (text.StartsWith("folds", StringComparison.Ordinal))
				type = ActionTypes.Fold;
			else if (text.StartsWith("checks", StringComparison.Ordinal))
				type = ActionTypes.Check;
			else if (text.StartsWith("calls ", StringComparison.Ordinal))
			{
				type = ActionTypes.Call;
				added = text.ReadDouble();
			}
			else if (text.StartsWith("bets ", StringComparison.Ordinal))
			{
				type = ActionTypes.Bet;
				added = text.ReadDouble();
			}
			else if (text.StartsWith("raises ", StringComparison.Ordinal))
			{
				// "raises $2 to $3": the total is 3, of which the player may have put some in already.
				type = ActionTypes.Raise;
				_onStreet.TryGetValue(player.Nickname, out double already);
				added = text.ReadDouble(" to ") - already;
			}
			else
				return;

			AddOnStreet(player, added);
			_street.Actions.Add(new ActionParsedData
			{
				Nickname = player.Nickname,
				Type = type,
				Amount = added.RoundDeviation(),
				IsAllin = text.EndsWith("and is all-in", StringComparison.Ordinal),
			});
		}

		private void ReadSummaryLine(string line)
		{
			if (line.StartsWith("Total pot", StringComparison.Ordinal))
			{
				_result.Rake = line.ReadDouble("| Rake ");
				return;
			}

			// "Seat 3: nick (button) showed [Ah Kd] and won ($2)" or "... mucked [Ah Kd]".
			if (!line.StartsWith("Seat ", StringComparison.Ordinal) || !line.Contains(" [") || !(line.Contains(" showed [") || line.Contains(" mucked [")))
				return;

			int colon = line.IndexOf(": ", StringComparison.Ordinal);
			PlayerParsedData player = colon == -1 ? null : FindPlayerAtStart(line.Substring(colon + 2), out _);
			if (player != null && player.Cards == null)
				player.Cards = CardsRegex.Match(line).Groups[1].Value.Replace(" ", "");
		}

		/// <summary>
		/// The seated player whose nickname starts the text (the longest one when several do).
		/// </summary>
		private PlayerParsedData FindPlayerAtStart(string text, out string rest)
		{
			PlayerParsedData found = null;
			foreach (PlayerParsedData player in _players.Values)
			{
				if (text.StartsWith(player.Nickname, StringComparison.Ordinal) && (found == null || player.Nickname.Length > found.Nickname.Length))
					found = player;
			}

			rest = found == null ? text : text.Substring(found.Nickname.Length);
			return found;
		}

		private void AddOnStreet(PlayerParsedData player, double amount)
		{
			_onStreet.TryGetValue(player.Nickname, out double already);
			_onStreet[player.Nickname] = already + amount;

			// The blinds, posted before the preflop's header, belong to the preflop.
			if (_lastStreetPlayed != _street && !(_lastStreetPlayed == null && _street?.Street == Streets.Preflop))
			{
				_onLastStreetPlayed.Clear();
				_lastStreetPlayed = _street;
			}
			_onLastStreetPlayed.TryGetValue(player.Nickname, out already);
			_onLastStreetPlayed[player.Nickname] = already + amount;
		}

		protected static double ParseAmount(string amount)
		{
			return double.Parse(amount.Replace(",", ""), CultureInfo.InvariantCulture);
		}
	}
}
