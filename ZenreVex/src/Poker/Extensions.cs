/*
 * Poker enums used across the program: the rooms it knows, an older room list, room priority,
 * tournament speed, kinds of trips, card suits and betting streets. The enums hold no logic. Room
 * members carry attributes from ZenreVex.Common: a display name, an abbreviation, a window class
 * name, a Supported marker, side software and hand-history converters. These attributes are
 * metadata for whatever code reads them by reflection. Several enums set explicit numbers, so
 * their integer values do not depend on declaration order.
 */
using ZenreVex.Common;

namespace ZenreVex.Poker
{
    /// <summary>
    /// Every member has an explicit number, so declarations can be reordered freely, but
    /// renumbering one changes what an integer cast to Rooms means. Only the first seven members,
    /// up to Winamax, carry Supported and a ClassName. From Microgaming on, members list
    /// HhConverters instead.
    /// </summary>
    public enum Rooms
    {
        /// <summary>
        /// Its value is zero, so default(Rooms) and any uninitialized Rooms field are Unrecognized.
        /// It still carries Supported like the real rooms above.
        /// </summary>
        [Name("Unrecognized")]
        [Abbreviation("Unrecognized")]
        [ClassName("Unrecognized")]
        [Supported]
        Unrecognized = 0,
        [Name("PokerStars")]
        [Supported]
        [ClassName("PokerStarsTableFrameClass")]
        [SideSoftware(Hud.SideSoftware.StarsHelper, Hud.SideSoftware.SessionLord, Hud.SideSoftware.StarsCaption, Hud.SideSoftware.TableOptimizer)]
        [Abbreviation("PS")]
        PokerStars = 10,
        /// <summary>
        /// Pacific and PartyPoker share the window class "#32770", so a lookup by ClassName alone
        /// matches both of them.
        /// </summary>
        [SideSoftware(Hud.SideSoftware.PacificCaption, Hud.SideSoftware.PacificCaption2)]
        [Supported]
        [ClassName("#32770")]
        [Name("Pacific")]
        [Abbreviation("PAC")]
        Pacific = 14,
        [Supported]
        [ClassName("PTIODEVICE")]
        [SideSoftware(Hud.SideSoftware.IPokerTools)]
        [Name("IPoker")]
        [Abbreviation("IP")]
        IPoker = 13,
        [Name("PartyPoker")]
        [Abbreviation("PP")]
        [ClassName("#32770")]
        [Supported]
        [SideSoftware(Hud.SideSoftware.PartyCaption)]
        PartyPoker = 11,
        /// <summary>
        /// The Name string is "Winning", not the member name or its WPN abbreviation, so matching
        /// on Name must use this exact text.
        /// </summary>
        [Name("Winning")]
        [ClassName("ATL:099AACD8")]
        [Supported]
        [Abbreviation("WPN"), SideSoftware(Hud.SideSoftware.WPNTools)]
        WinningPokerNetwork = 15,
        [Abbreviation("WNX"), ClassName("ApolloRuntimeContentWindow")]
        [Name("Winamax"), Supported]
        Winamax = 9,
        /// <summary>
        /// Microgaming is the first member with neither Supported nor ClassName. It keeps
        /// SideSoftware and is the first to list PlanetConverter.
        /// </summary>
        [Abbreviation("MGN"), SideSoftware(Hud.SideSoftware.MPNTools), HhConverters(Poker.HhConverters.PlanetConverter)]
        [Name("Microgaming")]
        Microgaming = 7,
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        [Name("Baazi")]
        [Abbreviation("BAAZI")]
        Baazi = 1,
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        [Name("CheckRaise")]
        [Abbreviation("CR")]
        CheckRaise = 2,
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        [Name("Dollaro")]
        [Abbreviation("DBG")]
        Dollaro = 12,
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        [Name("BetSense")]
        [Abbreviation("BETS")]
        BetSense = 3,
        [Name("MonkeyBet")]
        [Abbreviation("MONB")]
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        MonkeyBet = 4,
        [Abbreviation("FP")]
        [Name("Fulpot")]
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        Fulpot = 5,
        [Abbreviation("GG")]
        [Name("GG Network")]
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        GGNet = 16,
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        [Name("Enet Poker")]
        [Abbreviation("ENET")]
        EnetPoker = 17,
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        [Abbreviation("KLAS")]
        [Name("Klas Poker")]
        KlasPoker = 18,
        [Abbreviation("PW")]
        [Name("Poker World")]
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        PokerWorld = 19,
        [Abbreviation("OG")]
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        [Name("Ourgame")]
        Ourgame = 20,
        /// <summary>
        /// BetOnline is the first of eight members that list KingsConverter after PlanetConverter.
        /// The others are EuropeBetCom, PokerMIRA, PokerDom, RedArgentinaDePoker, SpartanPokerCom,
        /// SportsBetting and TigerGaming.
        /// </summary>
        [HhConverters(Poker.HhConverters.PlanetConverter, Poker.HhConverters.KingsConverter)]
        [Name("BetOnline")]
        [Abbreviation("BON")]
        BetOnline = 21,
        [Abbreviation("BBET")]
        [Name("BIGBET.GE")]
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        BIGBETGE = 22,
        [Abbreviation("BLFON")]
        [Name("BluffOnline")]
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        BluffOnline = 23,
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        [Name("BluffDaddy")]
        [Abbreviation("BDAD")]
        BluffDaddy = 24,
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        [Abbreviation("CLMB"), Name("Colombia Poker Live")]
        ColombiaPokerLive = 25,
        [HhConverters(Poker.HhConverters.PlanetConverter, Poker.HhConverters.KingsConverter)]
        [Abbreviation("EUB")]
        [Name("Europe-bet.com")]
        EuropeBetCom = 26,
        [Name("FTR Poker")]
        [Abbreviation("FTR"), HhConverters(Poker.HhConverters.PlanetConverter)]
        FTRPoker = 27,
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        [Name("Poker GDFPLAY")]
        [Abbreviation("GDF")]
        PokerGDFPLAY = 28,
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        [Abbreviation("HR")]
        [Name("Highrollers")]
        Highrollers = 29,
        [Name("Italy Live Poker"),HhConverters(Poker.HhConverters.PlanetConverter), Abbreviation("ITL")]
        ItalyLivePoker = 30,
        [Name("Poker Mania"), Abbreviation("PMAN"), HhConverters(Poker.HhConverters.PlanetConverter)]
        PokerMania = 31,
        [Abbreviation("MIRA"), HhConverters(Poker.HhConverters.PlanetConverter, Poker.HhConverters.KingsConverter)]
        [Name("Poker MIRA")]
        PokerMIRA = 32,
        [HhConverters(Poker.HhConverters.PlanetConverter, Poker.HhConverters.KingsConverter)]
        [Abbreviation("PDOM")]
        [Name("Pokerdom.com")]
        PokerDom = 33,
        [Abbreviation("PMTCH")]
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        [Name("Pokermatch")]
        Pokermatch = 34,
        [Abbreviation("RA")]
        [HhConverters(Poker.HhConverters.PlanetConverter, Poker.HhConverters.KingsConverter)]
        [Name("RedArgentinaDePoker")]
        RedArgentinaDePoker = 35,
        [Abbreviation("SBPD")]
        [Name("SekaBET.com"), HhConverters(Poker.HhConverters.PlanetConverter)]
        SekaBETCom = 36,
        [Abbreviation("SBR"), Name("Sekabet")]
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        Sekabet = 37,
        [HhConverters(Poker.HhConverters.PlanetConverter, Poker.HhConverters.KingsConverter)]
        [Abbreviation("SPP")]
        [Name("SpartanPoker.com")]
        SpartanPokerCom = 38,
        [Name("SportsBetting"), HhConverters(Poker.HhConverters.PlanetConverter, Poker.HhConverters.KingsConverter)]
        [Abbreviation("SPG")]
        SportsBetting = 39,
        [Abbreviation("TG")]
        [HhConverters(Poker.HhConverters.PlanetConverter, Poker.HhConverters.KingsConverter)]
        [Name("TigerGaming")]
        TigerGaming = 40,
        [Name("Venezuela Poker Live"), HhConverters(Poker.HhConverters.PlanetConverter)]
        [Abbreviation("VZLA")]
        VenezuelaPokerLive = 41,
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        [Abbreviation("XM")]
        [Name("X Master")]
        XMaster = 42,
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        [Name("PokerGrant")]
        [Abbreviation("PG")]
        PokerGrant = 43,
        [Name("GrandPokerEu"), HhConverters(Poker.HhConverters.PlanetConverter)]
        [Abbreviation("GPEU")]
        GrandPokerEu = 44,
        [Abbreviation("RVB")]
        [Name("Revolutionbets")]
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        Revolutionbets = 45,
        [Name("Vbet"),Abbreviation("VBET")]
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        Vbet = 46,
        [Name("Win2Day")]
        [Abbreviation("W2D")]
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        Win2Day = 47,
        /// <summary>
        /// The numbers in use run from 0 to 48, with 6 and 8 unassigned. C# allows duplicate
        /// values, so a new member given an existing number would silently alias that room.
        /// </summary>
        [HhConverters(Poker.HhConverters.PlanetConverter)]
        [Abbreviation("WWIN")]
        [Name("WWin")]
        WWin = 48
    }

    /// <summary>
    /// A smaller list with the same attribute kinds except Supported and SideSoftware. PokerStars,
    /// PartyPoker, IPoker, Pacific, WPN and Winamax have the same numbers as their Rooms
    /// counterparts, so casting either way keeps those rooms. Pacific's abbreviation here is "888"
    /// rather than "PAC", and WPN's Name is "WPN".
    /// </summary>
    public enum RoomsObsolete
    {
        [Name("PokerStars")]
        [Abbreviation("PS")]
        [ClassName("PokerStarsTableFrameClass")]
        PokerStars = 10,
        [Name("PartyPoker")]
        [Abbreviation("PP")]
        [ClassName("#32770")]
        PartyPoker = 11,
        [ClassName("PTIODEVICE")]
        [Name("IPoker")]
        [Abbreviation("IP")]
        IPoker = 13,
        [ClassName("#32770")]
        [Abbreviation("888")]
        [Name("Pacific")]
        Pacific = 14,
        [Name("WPN")]
        [Abbreviation("WPN")]
        [ClassName("ATL:099AACD8")]
        WPN = 15,
        [ClassName("ApolloRuntimeContentWindow")]
        [Abbreviation("WNX")]
        [Name("Winamax")]
        Winamax = 9,
        [Name("Unrecognized  ")]
        [Abbreviation("UNREC")]
        [ClassName("Unrecongnized")]
        Unrecognized = 10
    }

    /// <summary>
    /// The numbers are implicit: High is 0 and the default, Low is 1. Swapping the two lines swaps
    /// their integer meaning.
    /// </summary>
    public enum RoomsPriority
    {
        High,
        Low
    }

    /// <summary>
    /// Numbering starts at 1, so default(TournamentSpeedTypes) is 0, which matches no member.
    /// </summary>
    public enum TournamentSpeedTypes
    {
        Normal = 1,
        Turbo = 2,
        SuperTurbo = 3
    }

    public enum TripsTypes
    {
        Trips = 0,
        Set = 1
    }

    /// <summary>
    /// Implicitly numbered in declaration order: Diamonds 0, Clubs 1, Spades 2, Hearts 3. Inserting
    /// or reordering a line shifts every later value.
    /// </summary>
    public enum Suits
    {
        Diamonds,
        Clubs,
        Spades,
        Hearts
    }

    /// <summary>
    /// Each value equals the number of community cards on the board in that street: 0 preflop, 3
    /// after the flop, 4 after the turn, 5 after the river. Values rise in street order, so a
    /// comparison such as street &gt;= Streets.Flop works. Adding 1 to Preflop gives 1, not Flop.
    /// </summary>
    public enum Streets
    {
        Preflop = 0,
        Flop = 3,
        Turn = 4,
        River = 5
    }
}
