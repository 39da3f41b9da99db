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
	/// Reads a PartyPoker hand:
	/// "***** Hand History for Game 13548458459 *****",
	/// "$0.05/$0.10 USD NL Texas Hold'em - Saturday, July 13, 12:45:17 CEST 2013" (a tournament:
	/// "NL Texas Hold'em $1 USD Buy-in Trny: 73488411 Level: 1  Blinds(10/20) - ..."),
	/// "Table Brahms (Real Money)", then the body it shares with 888 (PacificHhParser): "Seat 4 is
	/// the button", "Total number of players : 6/6", seats "Seat 1: nick ( $10 USD )", posts
	/// "nick posts small blind [$0.05 USD].", "** Dealing down cards **", "Dealt to nick [ Ah Kd ]",
	/// actions with what they add in brackets ("nick raises [$0.30 USD]", "nick is all-In [$5]"),
	/// "** Dealing Flop ** [ 5c, 9h, Jd ]", shown cards "nick shows [ Ah, Kd ]" and the pots won
	/// ("nick wins $1.23 USD from the main pot", 888: "nick collected [ $0.15 ]"). Bets nobody
	/// called are not written back; they are worked out from the actions.
	/// </summary>
	public class PartyHhParser
	{
		private static readonly Regex StartRegex = new Regex(@"^\*{5} Hand History for Game (\d+)", RegexOptions.IgnoreCase);
		private static readonly Regex PartyDateRegex = new Regex(@"(\w+) (\d{1,2}), (\d{1,2}):(\d{2}):(\d{2}) \S+ (\d{4})");
		private static readonly Regex CashStakesRegex = new Regex(@"^([^\d\s]*)(\d[\d.,]*)/([^\d\s]*)(\d[\d.,]*)\s*([A-Z]{3})?");
		private static readonly Regex TournamentRegex = new Regex(@"(?:Trny|Tournament) ?#? ?:? ?(\d+)");
		private static readonly Regex BlindsRegex = new Regex(@"Blinds ?\((\d[\d.,]*)/(\d[\d.,]*)\)");
		private static readonly Regex TableNumberRegex = new Regex(@"Table #(\d+)");
		private static readonly Regex PlayersCountRegex = new Regex(@"Total number of players : \d+(?:/(\d+))?");
		private static readonly Regex AmountInBracketsRegex = new Regex(@"\[([^\]]*)\]");

		protected HandParseResult _result;
		private readonly Dictionary<string, PlayerParsedData> _players = new Dictionary<string, PlayerParsedData>();
		private readonly Dictionary<string, double> _onStreet = new Dictionary<string, double>();
		private StreetParsedData _street;
		private bool _isNewStreet;
		private int _postsCount;

		protected virtual Rooms Room => Rooms.PartyPoker;

		public static bool CanParse(string hh)
		{
			return IsHandStart(HhParsers.FirstLine(hh));
		}

		public static bool IsHandStart(string line)
		{
			return StartRegex.IsMatch(line);
		}

		/// <summary>
		/// Throws HandParsingException when the text is not a whole hand.
		/// </summary>
		public HandParseResult Parse(string hh)
		{
			try
			{
				List<string> lines = HhParsers.GetLines(hh);
				_result = new HandParseResult { Hh = hh, Room = Room, HhFormatRoom = Room };
				int bodyStart = ReadHeader(lines, hh);
				foreach (string line in lines.Skip(bodyStart))
					ReadBodyLine(line);

				if (_result.PlayersParseData.Count == 0)
					throw new HandParsingException("No players in hand history", hh);

				HhParsers.ReturnUncalledBet(_onStreet, _players);
				_result.PlayersParseData.Sort((x, y) => x.SeatNmb.CompareTo(y.SeatNmb));
				return _result;
			}
			catch (HandParsingException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new HandParsingException("in " + GetType().Name + ".Parse", hh, e);
			}
		}

		/// <summary>
		/// Reads the lines before the button's seat; returns the index of the first body line.
		/// </summary>
		protected virtual int ReadHeader(List<string> lines, string hh)
		{
			if (lines.Count < 4)
				throw new HandParsingException("Hand history is too short", hh);

			_result.GameNumber = long.Parse(StartRegex.Match(lines[0]).Groups[1].Value, CultureInfo.InvariantCulture);
			string game = lines[1];
			ReadGameKind(game, "NL ", "PL ", "FL ");

			Match date = PartyDateRegex.Match(game);
			if (date.Success)
			{
				_result.DatePlayed = DateTime.ParseExact(
					$"{date.Groups[2].Value} {date.Groups[1].Value} {date.Groups[6].Value} {date.Groups[3].Value}:{date.Groups[4].Value}:{date.Groups[5].Value}",
					"d MMMM yyyy H:mm:ss", CultureInfo.InvariantCulture);
			}

			Match tournament = TournamentRegex.Match(game);
			_result.IsTourney = tournament.Success;
			if (tournament.Success)
			{
				Match blinds = BlindsRegex.Match(game);
				if (!blinds.Success)
					throw new HandParsingException("Can't read the blinds of the tournament hand", hh);
				HhParsers.SetStakes(_result, HhParsers.ParseAmount(blinds.Groups[1].Value), HhParsers.ParseAmount(blinds.Groups[2].Value));
				int buyInEnd = game.IndexOf("Buy-in", StringComparison.OrdinalIgnoreCase);
				_result.TournamentInfo = new TournamentInfoParsedData
				{
					TournamentId = long.Parse(tournament.Groups[1].Value, CultureInfo.InvariantCulture),
					BuyIn = buyInEnd == -1 ? 0 : ReadAmounts(game.Substring(0, buyInEnd)).LastOrDefault(),
				};
			}
			else
				ReadCashStakes(game, hh);

			ReadTableLine(lines[2]);
			return 3;
		}

		protected void ReadGameKind(string game, string noLimit, string potLimit, string limit)
		{
			_result.IsOmaha = game.Contains("Omaha");
			_result.IsPotLimit = game.Contains(potLimit);
			_result.IsLimit = !game.Contains(noLimit) && !_result.IsPotLimit.Value && game.Contains(limit);
		}

		protected void ReadCashStakes(string game, string hh)
		{
			Match stakes = CashStakesRegex.Match(game);
			if (!stakes.Success)
				throw new HandParsingException("Can't read the stakes of hand history", hh);
			HhParsers.SetStakes(_result, HhParsers.ParseAmount(stakes.Groups[2].Value), HhParsers.ParseAmount(stakes.Groups[4].Value));
			_result.Currency = SummaryTextHelper.ReadCurrency(stakes.Groups[5].Value + stakes.Groups[1].Value) ?? Currencies.USD;
		}

		/// <summary>
		/// "Table Brahms (Real Money)"; a tournament's table may carry its number ("Table #3").
		/// </summary>
		protected void ReadTableLine(string line)
		{
			string name = line.StartsWith("Table ", StringComparison.Ordinal) ? line.Substring("Table ".Length) : line;
			int money = name.IndexOf(" (Real Money)", StringComparison.Ordinal);
			if (money == -1)
				money = name.IndexOf(" (Play Money)", StringComparison.Ordinal);
			_result.TableName = (money == -1 ? name : name.Substring(0, money)).Trim();

			Match number = TableNumberRegex.Match(line);
			if (_result.IsTourney == true && number.Success)
				_result.TableNumber = int.Parse(number.Groups[1].Value, CultureInfo.InvariantCulture);
		}

		protected static List<double> ReadAmounts(string text)
		{
			return Regex.Matches(text, @"\d[\d.,]*").Cast<Match>().Select(x => HhParsers.ParseAmount(x.Value)).ToList();
		}

		private void ReadBodyLine(string line)
		{
			if (line.StartsWith("** ", StringComparison.Ordinal) || line.StartsWith("**Dealing", StringComparison.Ordinal))
			{
				ReadStreetStart(line);
				return;
			}

			if (_street == null && line.StartsWith("Seat ", StringComparison.Ordinal))
			{
				if (line.EndsWith(" is the button", StringComparison.Ordinal))
					_result.ButtonSeatNmb = new StringReader(line).ReadInt();
				else if (line.IndexOf('(') != -1)
				{
					PlayerParsedData player = new PlayerSeatReader().ReadPlayerOnSeat(new StringReader(line), true);
					_players[player.Nickname] = player;
					_result.PlayersParseData.Add(player);
				}
				return;
			}

			Match count = PlayersCountRegex.Match(line);
			if (count.Success)
			{
				if (count.Groups[1].Success)
					_result.TableSize = int.Parse(count.Groups[1].Value, CultureInfo.InvariantCulture);
				return;
			}

			if (line.StartsWith("Dealt to ", StringComparison.Ordinal))
			{
				PlayerParsedData hero = FindPlayerAtStart(line.Substring("Dealt to ".Length), out string cards);
				if (hero != null && _result.HeroName == null)
				{
					_result.HeroName = hero.Nickname;
					hero.Cards = HhParsers.JoinCards(cards);
				}
				return;
			}

			PlayerParsedData actor = FindPlayerAtStart(line, out string rest);
			if (actor == null)
				return;
			rest = rest.Trim();

			if (rest.StartsWith("posts ", StringComparison.Ordinal))
				ReadPost(actor, rest);
			else if (rest.StartsWith("shows ", StringComparison.Ordinal) || rest.StartsWith("mucks ", StringComparison.Ordinal) || rest.StartsWith("doesn't show ", StringComparison.Ordinal))
			{
				Match cards = AmountInBracketsRegex.Match(rest);
				if (cards.Success && actor.Cards == null)
					actor.Cards = HhParsers.JoinCards(cards.Groups[1].Value);
			}
			else if (rest.StartsWith("wins ", StringComparison.Ordinal) || rest.StartsWith("collected ", StringComparison.Ordinal))
				actor.AmountCollected = (actor.AmountCollected + rest.ReadDouble()).RoundDeviation();
			else if (_street != null)
				ReadAction(actor, rest);
		}

		private void ReadStreetStart(string line)
		{
			string text = line.ToLowerInvariant();
			Streets? street = text.Contains("down cards") ? Streets.Preflop
				: text.Contains("flop") ? Streets.Flop
				: text.Contains("turn") ? Streets.Turn
				: text.Contains("river") ? Streets.River
				: (Streets?)null;
			if (street == null)
				return;

			Match cards = AmountInBracketsRegex.Match(line);
			_street = new StreetParsedData { Street = street.Value, NewBoardCards = cards.Success ? HhParsers.JoinCards(cards.Groups[1].Value) : null };
			_result.StreetsParseData.Add(_street);
			_isNewStreet = street != Streets.Preflop;
		}

		private void ReadPost(PlayerParsedData player, string post)
		{
			double amount = AmountIn(post);
			if (post.Contains("ante"))
			{
				player.DeadMoneyPosted += amount;
				_result.Ante = Math.Max(_result.Ante ?? 0, amount);
				return;
			}

			if (player.BlindPostOrder == 0)
				player.BlindPostOrder = ++_postsCount;

			if (post.Contains("dead") && !post.Contains("big blind"))
				player.DeadMoneyPosted += amount;
			else if (post.Contains("small blind"))
			{
				player.SmallBlindPosted += amount;
				AddOnStreet(player, amount);
			}
			else if (post.Contains("big blind"))
			{
				// A big blind posted with a dead small one: the part above the big blind is dead.
				double live = Math.Min(amount, _result.BBAmount ?? amount);
				player.BigBlindPosted += live;
				player.DeadMoneyPosted += amount - live;
				AddOnStreet(player, live);
			}
		}

		private void ReadAction(PlayerParsedData player, string text)
		{
			double toMatch = _isNewStreet || _onStreet.Count == 0 ? 0 : _onStreet.Values.Max();
			_onStreet.TryGetValue(player.Nickname, out double already);
			if (_isNewStreet)
				already = 0;

			ActionTypes type;
			double added = 0;
			bool isAllin = text.StartsWith("is all-in", StringComparison.OrdinalIgnoreCase);
			if (text.StartsWith("folds", StringComparison.Ordinal))
				type = ActionTypes.Fold;
			else if (text.StartsWith("checks", StringComparison.Ordinal))
				type = ActionTypes.Check;
			else if (text.StartsWith("calls", StringComparison.Ordinal))
				type = ActionTypes.Call;
			else if (text.StartsWith("bets", StringComparison.Ordinal))
				type = ActionTypes.Bet;
			else if (text.StartsWith("raises", StringComparison.Ordinal))
				type = ActionTypes.Raise;
			else if (isAllin)
				// What an all-in is follows from the amount: more than the bet to match raises it.
				type = toMatch <= 0 ? ActionTypes.Bet : AmountIn(text) + already > toMatch ? ActionTypes.Raise : ActionTypes.Call;
			else
				return;

			if (type != ActionTypes.Fold && type != ActionTypes.Check)
				added = AmountIn(text);

			AddOnStreet(player, added);
			_street.Actions.Add(new ActionParsedData
			{
				Nickname = player.Nickname,
				Type = type,
				Amount = added.RoundDeviation(),
				IsAllin = isAllin,
			});
		}

		/// <summary>
		/// The amount in the brackets of a post or an action, "[$0.30 USD]".
		/// </summary>
		private static double AmountIn(string text)
		{
			Match amount = AmountInBracketsRegex.Match(text);
			return amount.Success ? HhParsers.ParseAmount(amount.Groups[1].Value) : text.ReadDouble();
		}

		/// <summary>
		/// The seated player whose nickname starts the text (the longest one when several do).
		/// </summary>
		private PlayerParsedData FindPlayerAtStart(string text, out string rest)
		{
			PlayerParsedData found = null;
			foreach (PlayerParsedData player in _players.Values)
			{
				if (text.StartsWith(player.Nickname + " ", StringComparison.Ordinal) && (found == null || player.Nickname.Length > found.Nickname.Length))
					found = player;
			}

			rest = found == null ? text : text.Substring(found.Nickname.Length);
			return found;
		}

		private void AddOnStreet(PlayerParsedData player, double amount)
		{
			// The amounts of a street are kept until the next street has its first action, so the
			// last street played is still there at the end.
			if (_isNewStreet)
			{
				_onStreet.Clear();
				_isNewStreet = false;
			}

			_onStreet.TryGetValue(player.Nickname, out double already);
			_onStreet[player.Nickname] = already + amount;
		}
	}
}
