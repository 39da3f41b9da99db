/*
 * Declares the per-hand table, hero, blind and tournament properties, tagged Initial, Dynamic or
 * Final, and fills them from a HandParseResult in Initialize. Initialize copies each parsed value,
 * putting a fixed default wherever the parser left a nullable field empty. It wraps each parsed
 * player and street in PlayerInHand and StreetData, then finds the hero among those players by
 * name.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Hud;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess;

public partial class Hand
{
    [Initial]
    public int TableSize { get; set; }

    [Initial]
    public string TableTitle { get; set; }

    [Dynamic]
    public bool SomebodyDidVip { get; set; }

    [Dynamic]
    public bool IsInInitialState { get; set; }

    public bool IsStartupDynamicHand { get; set; }

    [Final]
    public int EstimatedPlayersCountInNextHand { get; set; }

    [Initial]
    public bool SomebodyPostedBbOutOfQueue { get; set; }

    [Initial]
    public PlayerInHand PlayerOnBB { get; set; }

    [Initial]
    public bool IsFishOnBb { get; set; }

    [Initial]
    public bool IsFishOnSb { get; set; }

    [Initial]
    public PlayerInHand HeroPlayerByConfig { get; set; }

    [Dynamic]
    public int PlayersLeftCount { get; set; }

    [Initial]
    public PlayerInHand HeroPlayerSitOuted { get; set; }

    [Initial]
    public SideSoftware SideSoftware { get; set; }

    [Initial]
    public PlayerInHand FirstPlayerToAct { get; set; }

    [Final]
    public bool HasAllinComparison { get; set; }

    [Final]
    public double Rake { get; set; }

    [Final]
    public bool ContainsRunItTwice { get; set; }

    [Final]
    public HandTournamentInfo TournamentInfo { get; set; }

    [Initial]
    public int? TableNumber { get; set; }

    [Dynamic]
    public Positions? PositionOfFirstRaiser { get; set; }

    /// <summary>
    /// True only for a three-seat PokerStars tourney; a six-seat PokerStars tourney or a three-seat
    /// cash table gives false.
    /// </summary>
    public bool IsSpinNGo =>
        Room == Rooms.PokerStars && TableSize == 3 && IsTourney;

    public DynamicMessagesSequence DynamicMessage { get; set; }

    public bool IsProcessed { get; set; }

    [Initial]
    public bool IsAnonimousTable { get; set; }

    [Initial]
    public HhConverters? Converter { get; set; }

    [Initial]
    public Rooms HhFormatRoom { get; set; }

    public bool IsAutoAllinAfterBlinds { get; set; }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Initialize(HandParseResult rawData)
    {
        Room = rawData.Room;
        HH = rawData.Hh;
        // Without a parsed date the hand is stamped with the local time of parsing.
        DatePlayed = rawData.DatePlayed ?? DateTime.Now;
        GameNumber = rawData.GameNumber;

        SBAmount = rawData.SBAmount ?? 0;
        BBAmount = rawData.BBAmount ?? 0;
        BigBetAmount = rawData.BigBetAmount;
        SmallBetAmount = rawData.SmallBetAmount;
        Ante = rawData.Ante ?? 0;
        // A tourney always gets TOURNAMENT, whatever currency was parsed; otherwise a missing or
        // default enum currency falls back to USD, so a cash hand with no currency reads as USD.
        Currency = rawData.IsTourney ?? false
            ? Currencies.TOURNAMENT
            : rawData.Currency.HasValue && rawData.Currency.Value != default(Currencies)
                ? rawData.Currency.Value
                : Currencies.USD;
        // A parsed table size wins; EstimateTableSize is called only when the size is null.
        TableSize = rawData.TableSize ?? EstimateTableSize(rawData);
        TableName = rawData.TableName;

        Heroname = rawData.HeroName;

        IsTourney = rawData.IsTourney ?? false;
        IsOmaha = rawData.IsOmaha ?? false;
        IsLimit = rawData.IsLimit ?? false;
        IsZoom = rawData.IsZoom ?? false;
        IsCap = rawData.IsCap ?? false;
        IsPotLimit = rawData.IsPotLimit ?? false;
        ButtonSeatNmb = rawData.ButtonSeatNmb ?? 0;
        IsAnonimousTable = rawData.IsAnonimousTable ?? false;
        ContainsRunItTwice = rawData.ContainsRunItTwice ?? false;
        // This gets the raw, possibly null table size, not the estimated value set above.
        TournamentInfo = HandTournamentInfo.FromParsedData(rawData.TournamentInfo, rawData.TableSize);

        TableNumber = rawData.TableNumber;

        // The cap is twenty big blinds, so a 0.50 big blind gives a cap of 10.
        CapAmount = BBAmount * 20;

        Players = rawData.PlayersParseData.ToList(x => new PlayerInHand(x));
        StreetDatas = rawData.StreetsParseData.ToList(x => new StreetData(x));
        HasHero = rawData.HeroName != null;
        Heroname = rawData.HeroName;

        if (HasHero)
        {
            // First throws if no player carries the hero's name, so the parsed hero name must
            // appear among the players.
            HeroPlayer = Players.First(x => x.Name == Heroname);
        }

        Converter = rawData.Converter;
        HhFormatRoom = rawData.HhFormatRoom;
    }
}
