using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.ParseAndProcess.Processors;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess;

/// <summary>
/// One hand: its game, stakes and table, the players with their positions and stacks, and the
/// actions street by street. Built from what a room's hand history parser read (HandParseResult);
/// the constructor then has HandActionsProcessor walk through the actions and fill in everything
/// derived from them.
/// </summary>
public partial class Hand
{
    public Hand(HandParseResult rawData)
    {
        Initialize(rawData);
        new HandActionsProcessor(this, rawData).Process();
    }

    [Initial] public Rooms Room { get; set; }
    [Initial] public string HH { get; set; }
    public string HHString => HH;
    [Initial] public DateTime DatePlayed { get; set; }
    [Initial] public long GameNumber { get; set; }
    /// <summary>
    /// The hand's id in the database once stored; null for a hand that is not stored.
    /// </summary>
    public int? IdInDatabase { get; set; }

    [Initial] public double SBAmount { get; set; }
    [Initial] public double BBAmount { get; set; }
    [Initial] public double? SmallBetAmount { get; set; }
    [Initial] public double? BigBetAmount { get; set; }
    [Initial] public double Ante { get; set; }
    [Initial] public double CapAmount { get; set; }
    [Initial] public Currencies Currency { get; set; }

    [Initial] public string TableName { get; set; }
    [Initial] public int ButtonSeatNmb { get; set; }
    [Initial] public string Heroname { get; set; }
    [Initial] public bool HasHero { get; set; }
    [Initial] public PlayerInHand HeroPlayer { get; set; }

    [Initial] public bool IsTourney { get; set; }
    [Initial] public bool IsOmaha { get; set; }
    [Initial] public bool IsLimit { get; set; }
    [Initial] public bool IsPotLimit { get; set; }
    [Initial] public bool IsCap { get; set; }
    [Initial] public bool IsZoom { get; set; }

    /// <summary>
    /// True for a hand built from a table's live messages while it is played.
    /// </summary>
    public bool IsDynamic { get; set; }
    public IntPtr TableHwnd { get; set; }

    public List<PlayerInHand> Players { get; set; }
    public List<StreetData> StreetDatas { get; set; }

    /// <summary>
    /// Players dealt in, those sitting out left aside.
    /// </summary>
    [Initial] public int ActivePlayersCount => Players.Count(x => !x.IsSittingOut);

    /// <summary>
    /// The cost of one orbit: both blinds and an ante from every player dealt in.
    /// </summary>
    [Initial] public double M => (SBAmount + BBAmount + Ante * ActivePlayersCount).RoundDeviation();

    /// <summary>
    /// All chips on the table at the start of the hand, in big blinds.
    /// </summary>
    [Initial] public double Chipsum => BBAmount > 0 ? (Players.Where(x => !x.IsSittingOut).Sum(x => x.InitialStacksize) / BBAmount).RoundDeviation() : 0;

    /// <summary>
    /// The board cards written together ("AhKd2c5s"); empty when no board was dealt.
    /// </summary>
    [Dynamic] public string Board => string.Concat(StreetDatas.Select(x => x.NewBoardCards));

    [Dynamic] public Streets LastStreet => StreetDatas.Count > 0 ? StreetDatas[StreetDatas.Count - 1].Street : Streets.Preflop;

    [Dynamic] public ActionInHand LastAction => GetAllActions().LastOrDefault();

    /// <summary>
    /// Everything put into the pot, less uncalled bets and before rake.
    /// </summary>
    [Final] public double FinalPotSize { get; set; }

    /// <summary>
    /// More than one player was left in the hand at its end.
    /// </summary>
    [Final] public bool HasShowDown { get; set; }

    /// <summary>
    /// The hand's game as a game type: its flags, with the players, the table size and the big blind
    /// as single-value ranges.
    /// </summary>
    [Initial] public GameType GameType => new GameType
    {
        IsHoldem = !IsOmaha,
        IsOmaha = IsOmaha,
        IsLimit = IsLimit,
        IsPotLimit = IsPotLimit,
        IsNoLimit = !IsLimit && !IsPotLimit,
        IsNoLimitOrPotLimit = !IsLimit,
        IsCash = !IsTourney,
        IsTourney = IsTourney,
        IsZoom = IsZoom,
        IsCap = IsCap,
        PlayersInHandRange = new Range(ActivePlayersCount, ActivePlayersCount),
        TableSizeRange = new Range(TableSize, TableSize),
        BBAmountRange = new Range(BBAmount, BBAmount),
    };

    [Final] public int EstimatedActivePlayersCountInNextHand => Players.Count(x => !x.IsSittingOut && x.EstimatedInitialStackInNextHand > 0);

    public IEnumerable<ActionInHand> GetAllActions()
    {
        return StreetDatas.SelectMany(x => x.Actions);
    }

    public PlayerInHand FindPlayer(string nickname)
    {
        return Players.FirstOrDefault(x => x.Nickname == nickname);
    }

    public bool ContainsPlayer(string nickname)
    {
        return FindPlayer(nickname) != null;
    }

    public bool IsLastActionHerosFold()
    {
        ActionInHand lastAction = LastAction;
        return HasHero && lastAction != null && lastAction.Type == ActionTypes.Fold && lastAction.Player == HeroPlayer;
    }

    /// <summary>
    /// For a hand history that does not say how many seats the table has: the smallest usual table
    /// size (2, 6, 9 or 10) that holds the highest seat number and all the players.
    /// </summary>
    public int EstimateTableSize(HandParseResult rawData)
    {
        int seats = Math.Max(rawData.PlayersParseData.Count, rawData.PlayersParseData.Select(x => x.SeatNmb).DefaultIfEmpty(0).Max());
        if (seats <= 2)
            return 2;
        if (seats <= 6)
            return 6;
        return seats <= 9 ? 9 : 10;
    }

    /// <summary>
    /// Reads a hand history; null when its format is not known or it can't be read (the error is
    /// logged).
    /// </summary>
    public static Hand FromHandHistory(string hh)
    {
        try
        {
            return FromHandHistory(hh, null, null, null, false);
        }
        catch (Exception e) when (e is HandParsingException || e is HandProcessingException)
        {
            LogSessions.Import.LogExceptionUnique("in Hand.FromHandHistory", e);
            return null;
        }
    }

    /// <summary>
    /// Reads a hand history; null when its format is not known. A given heroname replaces the one
    /// the text names, a given room the one its format tells (for hands converted from another
    /// room). Throws HandParsingException for text that can't be read and HandProcessingException
    /// for a hand whose actions don't add up.
    /// </summary>
    public static Hand FromHandHistory(string hh, string heroname, string tableTitle, Rooms? room, bool isDynamic)
    {
        HandParseResult rawData = HhParsers.Parse(hh);
        if (rawData == null)
            return null;

        if (heroname != null)
            rawData.HeroName = heroname;
        if (room != null)
            rawData.Room = room.Value;

        try
        {
            Hand hand = new Hand(rawData);
            hand.TableTitle = tableTitle;
            hand.IsDynamic = isDynamic;
            return hand;
        }
        catch (HandProcessingException)
        {
            throw;
        }
        catch (Exception e)
        {
            throw new HandProcessingException("in Hand.FromHandHistory", hh, e);
        }
    }
}
