/*
 * Exercises the path from raw text to a Hand. Hand.FromHandHistory or new Hand(HandParseResult)
 * turns hand history text or hand-filled parse data into a Hand, and the tests check the values
 * the Hand derives: positions, pot size, per-player results, and per-action pot and stack figures.
 * The smaller readers the parser is built from are checked on their own: the seat line reader, the
 * string trigger set, the limit blind helper and converted-room detection. The tournament summary
 * parsers are checked the same way. Hands shared with other test classes come from CoreHands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Entities.ParseParts;
using ZenreVex.ParseAndProcess.Fluent;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;
using StringReader = ZenreVex.ParseAndProcess.Parsers.StringReader;

namespace ZenreVex.Tests.Core
{
    /// <summary>
    /// Reading hand histories and tournament summaries, and the hand built from what was read.
    /// </summary>
    public class HandHistoryTests
    {
        /// <summary>
        /// The buy-in parts 0.98 + 1.00 + 0.12 add up to 2.1, which the summary test expects as
        /// BuyInWithRake and as 210 in BuyIn; the hero is the player on the "7:" line.
        /// </summary>
        private const string StarsSummary = @"PokerStars Tournament #2345678901, No Limit Hold'em
Buy-In: $0.98/$1.00/$0.12 USD
Tournament started 2020/01/31 20:00:00 CET [2020/01/31 14:00:00 ET]
  1: winner (Country), $68.04 (27%)
  7: hero (Country),
You finished in 7th place.";

        /// <summary>
        /// $10 + $1 gives a BuyInWithRake of 11, and 2 rebuys give an EntriesCount of 3: the first
        /// entry plus each rebuy.
        /// </summary>
        private const string PacificSummary = @"***** Cassava Tournament Summary *****
Tournament ID: 123456789
Buy-In: $10 + $1
hero performed 2 rebuys
hero finished 5/120 and won $20";

        [Fact]
        public void ParsedPokerStarsHandHasItsGameSeatsActionsAndResults()
        {
            Hand hand = CoreHands.ParseShowdown();

            Assert.Equal((Rooms.PokerStars, 200000000001L, new DateTime(2020, 1, 31, 20, 5, 0)), (hand.Room, hand.GameNumber, hand.DatePlayed));
            Assert.Equal((0.5, 1.0, Currencies.USD, 6, "Alpha", 1), (hand.SBAmount, hand.BBAmount, hand.Currency, hand.TableSize, hand.TableName, hand.ButtonSeatNmb));
            Assert.Equal(("Hero", "AhKd", 20.0), (hand.HeroPlayer.Nickname, hand.HeroPlayer.PocketCards.AbbreviationAhJs, hand.CapAmount));
            Assert.Equal("QcQd", hand.FindPlayer("Utg").PocketCards.AbbreviationAhJs);
            Assert.Equal(("Ks7h2c5d9s", Streets.River, 100.5, true), (hand.Board, hand.LastStreet, hand.FinalPotSize, hand.HasShowDown));
            // Results sum to zero: the winner's 50.5 is the final pot of 100.5 less the 50 they
            // put in, against -0.5 and -50 for the others.
            Assert.Equal(new[] { 0, -0.5, 50.5, -50.0 }, hand.Players.Select(x => x.AmountWonInHand));
            Assert.Equal(new double[] { 3, 0, 0, 2, 0, 4, 12, 8, 20, 20, 15, 15 }, hand.GetAllActions().Select(x => x.Amount));
            Assert.True(hand.GetAllActions().Last().IsAllin);
        }

        [Fact]
        public void TournamentHandReadsBuyInTableAntesAndTheReturnedBet()
        {
            // A tournament hand with antes where Hero's 3-bet is not called, so 210 of its 300
            // comes back and no cards are shown.
            Hand hand = Hand.FromHandHistory(@"PokerStars Hand #200000000003: Tournament #987, $0.98+$1+$0.12 USD Hold'em No Limit - Level II (15/30) - 2020/01/31 20:05:00 ET
Table '987 4' 9-max Seat #2 is the button
Seat 2: Ann (1500 in chips)
Seat 5: Bob (1000 in chips)
Seat 7: Hero (2000 in chips)
Ann: posts the ante 5
Bob: posts the ante 5
Hero: posts the ante 5
Bob: posts small blind 15
Hero: posts big blind 30
*** HOLE CARDS ***
Dealt to Hero [9c 9d]
Ann: raises 60 to 90
Bob: folds
Hero: raises 210 to 300
Ann: folds
Uncalled bet (210) returned to Hero
Hero collected 210 from pot
*** SUMMARY ***
Total pot 210 | Rake 0");

            // Table '987 4' supplies both the tournament id 987 and the table number 4, and the
            // three buy-in parts add up to 2.1; the currency is TOURNAMENT although the header
            // says USD.
            Assert.Equal((Currencies.TOURNAMENT, 987L, 2.1, 4), (hand.Currency, hand.TournamentInfo.TournamentId, hand.TournamentInfo.BuyIn, hand.TableNumber));
            // The final pot of 210 is three antes (15), the small blind (15), and Ann's 90 matched
            // by the 90 of Hero's 300 left after 210 is returned.
            Assert.Equal((5.0, 60.0, 210.0), (hand.Ante, hand.M, hand.FinalPotSize));
            Assert.Equal(new[] { Positions.BTN, Positions.SB, Positions.BB }, hand.Players.Select(x => x.Position));
            // Ann loses her ante and 90 (-95) and Bob his ante and small blind (-20). Hero takes
            // the 210 pot after putting in 5 + 300 - 210 = 95, netting 115.
            Assert.Equal(new[] { -95.0, -20, 115 }, hand.Players.Select(x => x.AmountWonInHand));
            // Element 2 is Hero's raise, so antes and blinds are not in the list, which starts
            // with Ann's raise and Bob's fold. Its pot before the action is 15 in antes + 15 + 30
            // in blinds + Ann's 90 = 150.
            ActionInHand threeBet = hand.GetAllActions().ElementAt(2);
            Assert.Equal((300.0, 150.0, 1465.0), (threeBet.Amount, threeBet.PotBeforeAction, threeBet.EffStacksize));
            Assert.False(hand.HasShowDown);
        }

        [Fact]
        public void MissingParsedValuesGetTheHandsDefaults()
        {
            // Parse data with no hero, blinds, table size, date or tournament details, so the Hand
            // must fill in its own values; setting IsTourney makes the currency TOURNAMENT despite
            // the EUR given.
            var raw = new HandParseResult { Room = Rooms.Winamax, IsTourney = true, Currency = Currencies.EUR };
            raw.PlayersParseData.AddRange(new[] { 2, 5, 7 }.Select(seat => new PlayerParsedData { Nickname = "p" + seat, SeatNmb = seat, Stacksize = 50 }));

            var hand = new Hand(raw);

            Assert.Equal((Currencies.TOURNAMENT, 9, 0.0, 0.0), (hand.Currency, hand.TableSize, hand.BBAmount, hand.CapAmount));
            // DatePlayed falls back to the current time, so the check allows a minute of slack.
            Assert.True((DateTime.Now - hand.DatePlayed).TotalMinutes < 1);
            Assert.Null(hand.TournamentInfo);
            Assert.False(hand.HasHero);

            // The same parse data now names a hero who holds no seat, which the constructor
            // rejects.
            raw.HeroName = "absent";
            Assert.Throws<InvalidOperationException>(() => new Hand(raw));
        }

        [Fact]
        public void TextThatIsNoReadableHandGivesNullOrTheParsingError()
        {
            Assert.Null(Hand.FromHandHistory("Winamax Poker - Tournament ..."));
            // Only the first two lines of the showdown hand, too little to make a hand.
            string cut = string.Join("\n", CoreHands.Showdown.Split('\n').Take(2));
            Assert.Null(Hand.FromHandHistory(cut));
            // With false as the last argument, the same cut text throws HandParsingException
            // instead of giving null, and a hero name not at the table throws
            // HandProcessingException.
            Assert.Throws<HandParsingException>(() => Hand.FromHandHistory(cut, null, null, null, false));
            Assert.Throws<HandProcessingException>(() => Hand.FromHandHistory(CoreHands.Showdown, "Nobody", null, null, false));

            // The hero name, table title and room passed in override the text: Utg becomes the
            // hero, the room becomes IPoker, and true ends up as IsDynamic.
            Hand live = Hand.FromHandHistory(CoreHands.Showdown, "Utg", "Alpha - table", Rooms.IPoker, true);
            Assert.Equal(("Utg", Rooms.IPoker, "Alpha - table", true), (live.HeroPlayer.Nickname, live.Room, live.TableTitle, live.IsDynamic));
        }

        [Fact]
        public void ConvertedHandsTakeTheirRoomFromTheTableName()
        {
            // Renaming the table to GG_Alpha is enough for the hand to count as converted: the
            // prefix decides Room and Converter, while HhFormatRoom keeps the room whose format
            // the text follows.
            Hand hand = Hand.FromHandHistory(CoreHands.Showdown.Replace("Table 'Alpha'", "Table 'GG_Alpha'"));

            Assert.Equal((Rooms.GGNet, (HhConverters?)HhConverters.PlanetConverter, Rooms.PokerStars), (hand.Room, hand.Converter, hand.HhFormatRoom));
            // Only a known prefix before the underscore yields a room: WPN gives
            // WinningPokerNetwork, while an unknown prefix, an empty one or no underscore at all
            // gives null.
            Assert.Equal(new Rooms?[] { Rooms.WinningPokerNetwork, null, null, null }, new[] { "WPN_1_2", "XX_Table", "_Table", "Alpha" }.Select(PlanetConverterHelper.ReadRoomConvertedFrom));
        }

        [Fact]
        public void SeatLineGivesSeatNicknameAndStack()
        {
            // The nickname may itself contain parentheses, and the stack may carry a dollar sign
            // and thousands separator. With false as the second argument the stack stays 0, and a
            // seat that is not a number throws.
            PlayerParsedData player = new PlayerSeatReader().ReadPlayerOnSeat(new StringReader("Seat 3: Mr (Big) Fish ($1,500.25 in chips)"), true);
            PlayerParsedData noStack = new PlayerSeatReader().ReadPlayerOnSeat(new StringReader("Seat 10: x (5 in chips)"), false);

            Assert.Equal((3, "Mr (Big) Fish", 1500.25), (player.SeatNmb, player.Nickname, player.Stacksize));
            Assert.Equal((10, "x", 0.0), (noStack.SeatNmb, noStack.Nickname, noStack.Stacksize));
            Assert.Throws<InvalidOperationException>(() => new PlayerSeatReader().ReadPlayerOnSeat(new StringReader("Seat ?: x (no chips)"), true));
        }

        [Fact]
        public void TriggersFireOnceWhenTheirTextPassesAndExpireAfterTheirLength()
        {
            var fired = new List<string>();
            var triggers = new StringTriggersSet();
            triggers.AddTrigger("call", 0, null, () => fired.Add("call"));
            triggers.AddTrigger("$", 0, null, () => fired.Add("$"));
            triggers.AddTrigger("raise", 0, 6, () => fired.Add("raise"));
            triggers.Reset();

            // "call" completes at index 6 and "$" at index 9. "raise" starts only at index 13 and
            // its trigger, given 6, never fires. The second "calls" adds nothing, since a fired
            // trigger does not fire again.
            const string text = "xx calls $2, raises, calls";
            // The loop stops as soon as HasTriggers turns false, so no text is checked once every
            // trigger has fired or expired.
            for (int i = 0; i < text.Length && triggers.HasTriggers; i++)
                triggers.Check(text[i], i);

            Assert.Equal(new[] { "call", "$" }, fired);
            Assert.False(triggers.HasTriggers);
        }

        [Fact]
        public void LimitStakesGiveTheBlindsOfTheSmallBet()
        {
            // For a small bet of 1, the blinds are half of it and all of it, and the big bet is
            // the 2 passed first.
            LimitHoldemBlinds usual = LimitHoldemBlindsHelper.GetBlinds(2, 1);
            Assert.Equal((0.5, 1.0, 2.0), (usual.SbAmount, usual.BbAmount, usual.BigBetAmount));
            // Small blinds do not follow one ratio to the small bet: 0.25 gives 0.1 rather than
            // 0.125, 3 gives 1 and 25 gives 10.
            Assert.Equal(new[] { 0.02, 0.1, 1, 2, 10.0 }, new[] { 0.05, 0.25, 3, 5, 25 }.Select(x => LimitHoldemBlindsHelper.GetBlinds(x * 2, x).SbAmount));

            // The header stakes 0.25/0.50 are the small and big bets, while the blinds 0.1 and
            // 0.25 are passed separately.
            Hand hand = CoreHands.Walk("Hold'em Limit ($0.25/$0.50 USD)", 0.1, 0.25);
            Assert.Equal((true, 0.1, 0.25, 0.25, 0.5), (hand.IsLimit, hand.SBAmount, hand.BBAmount, hand.SmallBetAmount, hand.BigBetAmount));
        }

        [Fact]
        public void SummariesGoToTheParserOfTheirRoom()
        {
            // With null as the second argument, the room is found from the text itself, so each of
            // the two summaries reaches the parser of its own room.
            TournamentSummaryParseData stars = TournamentSummaryParseHelper.Parse(StarsSummary, null);
            TournamentSummaryParseData pacific = TournamentSummaryParseHelper.Parse(PacificSummary, null);
            TournamentSummaryParseData starsAgain = TournamentSummaryParseHelper.ParseOrCatch(StarsSummary);

            Assert.Equal((Rooms.PokerStars, 2345678901L, 2.1, 210), (stars.Room, stars.TournamentId, stars.BuyInWithRake, stars.BuyIn));
            Assert.Equal(("hero", (int?)7), (stars.PlayerDatas.Single(x => x.IsHero).Nickname, stars.PlayerDatas.Single(x => x.IsHero).Place));
            Assert.Equal((Rooms.Pacific, 123456789L, 11.0, 3, 20.0), (pacific.Room, pacific.TournamentId, pacific.BuyInWithRake, pacific.PlayerDatas.Single().EntriesCount, pacific.PlayerDatas.Single().Prize));
            Assert.Equal(Rooms.PokerStars, starsAgain.Room);
            // The first time on the start line is taken, not the one in brackets.
            Assert.Equal(new DateTime(2020, 1, 31, 20, 0, 0), TournamentSummaryParseHelper.ParseDateTime(StarsSummary));

            // Text that matches no room gives null from Parse, and an unreadable summary gives
            // null from ParseOrCatch.
            Assert.Null(TournamentSummaryParseHelper.Parse("some other text", null));
            Assert.Null(TournamentSummaryParseHelper.ParseOrCatch("PokerStars Tournament #x, broken"));
            // Only the file name is looked at: a TS-prefixed name and one ending in " Summary.txt"
            // count as summaries, and an HH-prefixed hand history file does not.
            Assert.Equal(new[] { true, true, false }, new[] { "TS20200131 T2345678901 No Limit Hold'em $0.98 + $1 + $0.12.txt", "123456789 Summary.txt", "HH20200131 Alpha.txt" }
                .Select(TournamentSummaryParseHelper.IsTournamentSummary));
        }
    }
}
