/*
 * Checks the per-room title parsers, FindTableHelper's matching of a table name against window
 * titles, TableTitleReader's retry loop, and the string helpers from Common. Each parser's GetData
 * returns one result whose table name, game flags, big blind and buy-in are compared with what the
 * title spells out. The match theory lists similarly named titles that must, or must not, be taken
 * for a table.
 */
using System.Collections.Generic;
using Common;
using Xunit;
using ZenreVex.Hud;
using ZenreVex.Poker;

namespace ZenreVex.Tests.Hud
{
    /// <summary>
    /// The rooms' table titles read, and a hand's table told among the titles.
    /// </summary>
    public class TitleTests
    {
        [Fact]
        public void PokerStarsTitlesGiveNameGameAndStakes()
        {
            var cash = new TTPrs().GetData("Alpha - $0.50/$1 USD - No Limit Hold'em");
            Assert.Equal("Alpha", cash.TableName);
            Assert.True(cash.IsHoldem);
            Assert.False(cash.IsLimit);
            Assert.False(cash.IsTourney);
            // The big blind is in cents: $1 is 100.
            Assert.Equal(100, cash.BBAmount);

            // Limit big blinds are halved: "$2/$4" reads 4, so 200 cents.
            var limit = new TTPrs().GetData("Beta - $2/$4 USD - Limit Hold'em");
            Assert.True(limit.IsLimit);
            Assert.Equal(200, limit.BBAmount);

            var plo = new TTPrs().GetData("Gamma - $0.25/$0.50 - Pot Limit Omaha");
            Assert.True(plo.IsPotLimit);
            Assert.False(plo.IsHoldem);
            Assert.False(plo.IsLimit);

            var tourney = new TTPrs().GetData("Tournament 123 Table 4 - $5+$0.50 - No Limit Hold'em");
            Assert.True(tourney.IsTourney);
            Assert.Equal("Tournament 123 Table 4", tourney.TableName);
            // The $5 buy-in is 500 cents; the $0.50 after the plus is not part of it.
            Assert.Equal(500d, tourney.BuyinInCents);
        }

        /// <summary>
        /// ParseBuyIn gives cents for an amount it accepts and 0 otherwise. "$22" inside the name
        /// gives 2200, and the plain 27 after "Sat:" gives 2700, while a dollar amount after a dash
        /// gives 0 in these rows.
        /// </summary>
        [Theory]
        [InlineData("Tournament 1 The Big $22 - Hold'em", 2200)]
        [InlineData("Tournament 1 Sunday Million - $215", 0)]
        [InlineData("Tournament 1 Sat: Sunday Million 27 - x", 2700)]
        [InlineData("Tournament 1 FPP - $3", 0)]
        [InlineData("Tournament 1 - $6000", 0)]
        public void PokerStarsBuyIns(string title, int cents)
        {
            Assert.Equal(cents, new TTPrs().ParseBuyIn(title));
        }

        [Fact]
        public void OtherRoomsTitles()
        {
            var mpn = new TableTitleDataHelperMPN().GetData("Holdem NL - Rome - 0.5/1");
            Assert.Equal("Rome", mpn.TableName);
            // A title with no dashes is taken whole as the table name.
            Assert.Equal("Rome", new TableTitleDataHelperMPN().GetData("Rome").TableName);
            Assert.False(mpn.IsTourney);
            // This title counts as both a tourney and a zoom table, and the name is the part after
            // the dash.
            var mpnTourney = new TableTitleDataHelperMPN().GetData("Blaze Sit - Table 3");
            Assert.True(mpnTourney.IsTourney);
            Assert.True(mpnTourney.IsZoom);
            Assert.Equal("Table 3", mpnTourney.TableName);

            var wpn = new TableTitleDataHelperWPN().GetData("Table Name - 1/2 Pot Limit Omaha");
            Assert.Equal("Table Name", wpn.TableName);
            Assert.True(wpn.IsOmaha);
            Assert.True(wpn.IsPotLimit);
            Assert.False(wpn.IsHoldem);
            Assert.False(wpn.IsTourney);

            var wnx = new TableTitleDataParserWinamax().GetData("Paris 05 / Tournament Omaha");
            Assert.Equal("Paris 05", wnx.TableName);
            Assert.True(wnx.IsOmaha);
            Assert.True(wnx.IsTourney);

            // "50¢" is read as 0.5, the value stored in BuyinInCents.
            var pac = new TableTitleDataHelperPAC().GetData("SNG 50¢ PLO");
            Assert.True(pac.IsTourney);
            Assert.True(pac.IsOmaha);
            Assert.Equal(0.5, pac.BuyinInCents);
            // A title with "FLH" and stakes reads as limit.
            Assert.True(new TableTitleDataHelperPAC().GetData("Porto FLH $1/$2").IsLimit);
        }

        /// <summary>
        /// Matching is case sensitive ("alpha" misses "Alpha"). "Table 1" never matches "Table 12".
        /// For Microgaming, "Rome 5" misses while "Rome 250", a bare "Rome" and "Rome, 6-max"
        /// match.
        /// </summary>
        [Theory]
        [InlineData("Alpha", Rooms.PokerStars, "Alpha 3 - $0.50/$1", true)]
        [InlineData("alpha", Rooms.PokerStars, "Alpha - $0.50/$1", false)]
        [InlineData("Table 1", Rooms.WinningPokerNetwork, "Table 12 - NL", false)]
        [InlineData("Table 1", Rooms.WinningPokerNetwork, "Table 1 - NL", true)]
        [InlineData("Rome", Rooms.Microgaming, "Rome 5 - 0.5/1", false)]
        [InlineData("Rome", Rooms.Microgaming, "Rome 250 - 0.5/1", true)]
        [InlineData("Rome", Rooms.Microgaming, "Rome - 0.5/1", true)]
        [InlineData("Rome", Rooms.Microgaming, "Rome, 6-max", true)]
        public void TableNameMatchesTitle(string name, Rooms room, string title, bool matches)
        {
            Assert.Equal(matches, new FindTableHelper().IsTableMatch(name, room, title));
        }

        [Fact]
        public void TitleIsReadUntilComplete()
        {
            // The queue gives null, then a partial title, then a complete one. Reading goes on
            // until the verifier accepts a title containing "-", so "later" is never read.
            var titles = new Queue<string>(new[] { null, "Alp", "Alpha - 1/2", "later" });
            string title = new TableTitleReader().ReadTitleUntilVerified(() => titles.Dequeue(), new VerifyTableTitleContains("-"), 1, 100);
            Assert.Equal("Alpha - 1/2", title);

            // A title that never gets complete is given up on after the wait, as last read.
            Assert.Equal("Alp", new TableTitleReader().ReadTitleUntilVerified(() => "Alp", new VerifyTableTitleContains("-"), 1, 5));
            // With no required text, a blank title does not verify.
            Assert.False(new VerifyTableTitleContains(null).Verify("  "));
        }

        [Fact]
        public void TextParts()
        {
            // ParseDouble reads the number after the marker: "$1.50" after "/" is 1.5, and "1,500"
            // after "Sat" is 1500 with the group comma dropped.
            Assert.Equal(1.5, "NL $0.75/$1.50".ParseDouble("/"));
            Assert.Equal(1500, "Sat: 1,500 chips".ParseDouble("Sat"));
            // When no number is found, this overload returns null rather than 0.
            Assert.Null("no number".ParseDouble(0, null));
            Assert.Equal("1F", "HANDLE=1F\r\nrest".BetweenFirstAndNext("HANDLE=", "\r\n"));
            // FromFirstToEnd cuts after the first marker; FromLastToEnd cuts after the last one.
            Assert.Equal("b-c", "a-b-c".FromFirstToEnd("-"));
            Assert.Equal("c", "a-b-c".FromLastToEnd("-"));
            Assert.True(StringExtensions.EndsWithInteger("Table 7"));
            Assert.False(StringExtensions.EndsWithInteger("Rome"));
        }
    }
}
