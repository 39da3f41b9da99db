using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Entities.ParseParts;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess.Parsers
{
	/// <summary>
	/// Reads an iPoker hand. Its files are XML sessions: a &lt;session&gt; with a &lt;general&gt;
	/// part (the hero's &lt;nickname&gt;, &lt;gametype&gt; such as "Holdem NL $0.02/$0.04",
	/// &lt;tablename&gt;, &lt;currency&gt;, &lt;smallblind&gt;, &lt;bigblind&gt;, &lt;ante&gt;, for a
	/// tournament &lt;tournamentcode&gt; and &lt;totalbuyin&gt;) and one &lt;game gamecode="..."&gt;
	/// per hand. A game has its &lt;startdate&gt; and &lt;players&gt; (seat, name, chips, dealer="1" on
	/// the button, win) and &lt;round no="0..4"&gt;s: the posts, then preflop, flop, turn and river,
	/// each with &lt;cards&gt; (suit before rank: "HA S10") and &lt;action type="..." player="..."
	/// sum="..."/&gt;, the sum being what the action adds. A hand's text is its session with that one
	/// game (SplitSession).
	/// </summary>
	public class IPokerHhParser
	{
		private const int Fold = 0, SmallBlind = 1, BigBlind = 2, Call = 3, Check = 4, Bet = 5, Allin = 7, Ante = 15, Raise = 23;

		private static readonly Regex SessionStartRegex = new Regex(@"<session\b[^>]*>");
		private static readonly Regex GeneralRegex = new Regex(@"<general>.*?</general>", RegexOptions.Singleline);
		private static readonly Regex GameRegex = new Regex(@"<game gamecode=.*?</game>", RegexOptions.Singleline);

		private readonly Dictionary<string, double> _onStreet = new Dictionary<string, double>();
		private bool _isNewStreet;

		public static bool CanParse(string hh)
		{
			return hh != null && hh.Contains("<session") && hh.Contains("<game gamecode=");
		}

		/// <summary>
		/// Each game of a session's text as a hand of its own: the session's start and general part
		/// with that game.
		/// </summary>
		public static IEnumerable<string> SplitSession(string text)
		{
			string sessionStart = SessionStartRegex.Match(text).Value;
			Match general = GeneralRegex.Match(text);
			foreach (Match game in GameRegex.Matches(text))
			{
				// The session's general part comes before its first game.
				string header = general.Success && general.Index < game.Index ? general.Value : string.Empty;
				yield return $"{sessionStart}\n{header}\n{game.Value}\n</session>";
			}
		}

		/// <summary>
		/// Throws HandParsingException when the text is not a whole hand.
		/// </summary>
		public HandParseResult Parse(string hh)
		{
			try
			{
				return Read(hh, XElement.Parse(hh.Substring(hh.IndexOf("<session", StringComparison.Ordinal))));
			}
			catch (HandParsingException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new HandParsingException("in IPokerHhParser.Parse", hh, e);
			}
		}

		private HandParseResult Read(string hh, XElement session)
		{
			XElement general = session.Element("general") ?? new XElement("general");
			XElement game = session.Element("game") ?? throw new HandParsingException("No game in hand history", hh);
			XElement gameGeneral = game.Element("general") ?? new XElement("general");
			string gameType = (string)general.Element("gametype") ?? string.Empty;
			string tournamentCode = (string)general.Element("tournamentcode");

			var result = new HandParseResult
			{
				Hh = hh,
				Room = Rooms.IPoker,
				HhFormatRoom = Rooms.IPoker,
				GameNumber = long.Parse((string)game.Attribute("gamecode"), CultureInfo.InvariantCulture),
				DatePlayed = SummaryTextHelper.ReadDate((string)gameGeneral.Element("startdate") ?? (string)general.Element("startdate")),
				TableName = (string)general.Element("tablename"),
				IsOmaha = gameType.StartsWith("Omaha", StringComparison.OrdinalIgnoreCase),
				IsPotLimit = gameType.Contains(" PL"),
				IsLimit = gameType.Contains(" L ") || gameType.Contains(" FL") || gameType.EndsWith(" L", StringComparison.Ordinal),
				IsTourney = !string.IsNullOrEmpty(tournamentCode),
			};

			HhParsers.SetStakes(result, HhParsers.ParseAmount((string)general.Element("smallblind")), HhParsers.ParseAmount((string)general.Element("bigblind")));
			if (result.IsTourney.Value)
			{
				List<double> buyIn = Regex.Matches((string)general.Element("totalbuyin") ?? (string)general.Element("buyin") ?? string.Empty, @"\d[\d.,]*")
					.Cast<Match>().Select(x => HhParsers.ParseAmount(x.Value)).ToList();
				result.TournamentInfo = new TournamentInfoParsedData
				{
					TournamentId = long.Parse(tournamentCode, CultureInfo.InvariantCulture),
					BuyIn = buyIn.Count > 0 ? buyIn[0] : 0,
					Rake = buyIn.Count > 1 ? buyIn[buyIn.Count - 1] : 0,
				};
			}
			else
				result.Currency = SummaryTextHelper.ReadCurrency((string)general.Element("currency") ?? (string)general.Element("tablecurrency") ?? string.Empty) ?? Currencies.EUR;

			var players = new Dictionary<string, PlayerParsedData>();
			foreach (XElement p in (gameGeneral.Element("players") ?? new XElement("players")).Elements("player"))
			{
				var player = new PlayerParsedData
				{
					SeatNmb = (int)p.Attribute("seat"),
					Nickname = (string)p.Attribute("name"),
					Stacksize = HhParsers.ParseAmount((string)p.Attribute("chips")),
					AmountCollected = HhParsers.ParseAmount((string)p.Attribute("win")),
				};
				if ((string)p.Attribute("dealer") == "1")
					result.ButtonSeatNmb = player.SeatNmb;
				players[player.Nickname] = player;
				result.PlayersParseData.Add(player);
			}

			if (players.Count == 0)
				throw new HandParsingException("No players in hand history", hh);

			string heroName = (string)general.Element("nickname");
			if (heroName != null && players.ContainsKey(heroName))
				result.HeroName = heroName;

			int postsCount = 0;
			foreach (XElement round in game.Elements("round").OrderBy(x => (int)x.Attribute("no")))
			{
				int no = (int)round.Attribute("no");
				StreetParsedData street = null;
				if (no > 0)
				{
					_isNewStreet = no > 1;
					street = new StreetParsedData { Street = no == 1 ? Streets.Preflop : no == 2 ? Streets.Flop : no == 3 ? Streets.Turn : Streets.River };
					result.StreetsParseData.Add(street);
				}

				foreach (XElement cards in round.Elements("cards"))
				{
					string text = ToCards((string)cards);
					string type = (string)cards.Attribute("type");
					string owner = (string)cards.Attribute("player");
					if (type == "Pocket" && owner != null && players.TryGetValue(owner, out PlayerParsedData player))
						player.Cards = text.Length > 0 ? text : null;
					else if (street != null && type != "Pocket")
						street.NewBoardCards = text;
				}

				foreach (XElement a in round.Elements("action").OrderBy(x => (int?)x.Attribute("no") ?? 0))
				{
					if (!players.TryGetValue((string)a.Attribute("player") ?? string.Empty, out PlayerParsedData player))
						continue;
					int type = (int)a.Attribute("type");
					double sum = HhParsers.ParseAmount((string)a.Attribute("sum"));
					if (street == null || type == SmallBlind || type == BigBlind || type == Ante)
						ReadPost(result, player, type, sum, ref postsCount);
					else
						ReadAction(street, player, type, sum);
				}
			}

			HhParsers.ReturnUncalledBet(_onStreet, players);

			result.PlayersParseData.Sort((x, y) => x.SeatNmb.CompareTo(y.SeatNmb));
			return result;
		}

		private void ReadPost(HandParseResult result, PlayerParsedData player, int type, double sum, ref int postsCount)
		{
			if (type == Ante)
			{
				player.DeadMoneyPosted += sum;
				result.Ante = Math.Max(result.Ante ?? 0, sum);
				return;
			}

			if (type != SmallBlind && type != BigBlind)
				return;
			if (player.BlindPostOrder == 0)
				player.BlindPostOrder = ++postsCount;
			if (type == SmallBlind)
				player.SmallBlindPosted += sum;
			else
				player.BigBlindPosted += sum;
			AddOnStreet(player, sum);
		}

		private void ReadAction(StreetParsedData street, PlayerParsedData player, int type, double sum)
		{
			double toMatch = _isNewStreet || _onStreet.Count == 0 ? 0 : _onStreet.Values.Max();
			_onStreet.TryGetValue(player.Nickname, out double already);
			if (_isNewStreet)
				already = 0;
			ActionTypes action;
			switch (type)
			{
				case Fold: action = ActionTypes.Fold; sum = 0; break;
				case Check: action = ActionTypes.Check; sum = 0; break;
				case Call: action = ActionTypes.Call; break;
				case Bet: action = ActionTypes.Bet; break;
				case Raise: action = ActionTypes.Raise; break;
				case Allin:
					action = toMatch <= 0 ? ActionTypes.Bet : sum + already > toMatch ? ActionTypes.Raise : ActionTypes.Call;
					break;
				default: return;
			}

			AddOnStreet(player, sum);
			street.Actions.Add(new ActionParsedData { Nickname = player.Nickname, Type = action, Amount = sum.RoundDeviation(), IsAllin = type == Allin });
		}

		private void AddOnStreet(PlayerParsedData player, double amount)
		{
			// A street's amounts are kept until the next street has its first action, so the last
			// street played is still there at the end.
			if (_isNewStreet)
			{
				_onStreet.Clear();
				_isNewStreet = false;
			}

			_onStreet.TryGetValue(player.Nickname, out double already);
			_onStreet[player.Nickname] = already + amount;
		}

		/// <summary>
		/// "HA S10 X X" gives "AhTs"; hidden cards ("X") are left out.
		/// </summary>
		private static string ToCards(string text)
		{
			var cards = new System.Text.StringBuilder();
			foreach (string card in (text ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (card.Length < 2)
					continue;
				string rank = card.Substring(1) == "10" ? "T" : card.Substring(1);
				cards.Append(rank).Append(char.ToLowerInvariant(card[0]));
			}
			return cards.ToString();
		}
	}
}
