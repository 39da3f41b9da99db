/*
 * Builds hand-history text for the import tests from a hand number n, so that several hands
 * concatenated into one file stay distinct. The PokerStars builders end each hand with blank lines
 * so that joined hands split apart. PokerStarsSpot assembles a cash hand from seat names and raw
 * action lines; PokerStarsLimped is built on it. The other methods write the same hand in WPN,
 * Winamax, Party, 888poker and iPoker session formats.
 */
using System.Linq;

namespace ZenreVex.Tests.Import
{
    /// <summary>
    /// One hand in each room's format, all alike: Hero on the button raises to 3 big blinds,
    /// Villain1 (small blind) folds, Villain2 (big blind) calls, folds to Hero's flop bet; Hero
    /// wins 0.65 (0.35 more than he put in). And a PokerStars walk to Hero's big blind and a
    /// limped PokerStars hand.
    /// </summary>
    internal static class HandHistories
    {
        /// <summary>
        /// With no tournament the header is a cash game at table Alpha; otherwise the tournament
        /// header uses table '{tournament} 1', 3-max. Both share the same seats and actions, in
        /// which the pot is 0.05 + 0.30 + 0.30 = 0.65.
        /// </summary>
        public static string PokerStars(long n, string tournament = null) => (tournament == null
                ? $"PokerStars Hand #{n}:  Hold'em No Limit ($0.05/$0.10 USD) - 2020/01/15 20:00:00 ET\nTable 'Alpha' 6-max Seat #1 is the button\n"
                : $"PokerStars Hand #{n}: Tournament #{tournament}, $1.40+$0.10 USD Hold'em No Limit - Level I (0.05/0.10) - 2020/01/15 20:00:00 ET\nTable '{tournament} 1' 3-max Seat #1 is the button\n") + $@"Seat 1: Hero ($10 in chips)
Seat 2: Villain1 ($10 in chips)
Seat 3: Villain2 ($10 in chips)
Villain1: posts small blind $0.05
Villain2: posts big blind $0.10
*** HOLE CARDS ***
Dealt to Hero [Ah Kd]
Hero: raises $0.20 to $0.30
Villain1: folds
Villain2: calls $0.20
*** FLOP *** [2c 7d 9h]
Villain2: checks
Hero: bets $0.40
Villain2: folds
Uncalled bet ($0.40) returned to Hero
Hero collected $0.65 from pot
*** SUMMARY ***
Total pot $0.65 | Rake $0

";

        /// <summary>
        /// The stacks carry on from hand 101 (Hero 10 + 0.35, Villain1 10 - 0.05, Villain2 10 -
        /// 0.30), one minute later, with the button moved to seat 2.
        /// </summary>
        public static string PokerStarsWalk(long n) => $@"PokerStars Hand #{n}:  Hold'em No Limit ($0.05/$0.10 USD) - 2020/01/15 20:01:00 ET
Table 'Alpha' 6-max Seat #2 is the button
Seat 1: Hero ($10.35 in chips)
Seat 2: Villain1 ($9.95 in chips)
Seat 3: Villain2 ($9.70 in chips)
Villain2: posts small blind $0.05
Hero: posts big blind $0.10
*** HOLE CARDS ***
Dealt to Hero [2c 3d]
Villain1: folds
Villain2: folds
Uncalled bet ($0.05) returned to Hero
Hero collected $0.10 from pot
*** SUMMARY ***
Total pot $0.10 | Rake $0

";

        /// <summary>
        /// A PokerStars cash hand of the given game line among the given players ($10 each; the
        /// first on the button, the next two post the blinds of $0.05/$0.10), then the given lines.
        /// </summary>
        public static string PokerStarsSpot(long n, string game, string players, string lines)
        {
            // Names are split on single spaces; fewer than three names make the blind lines throw
            // IndexOutOfRangeException.
            string[] seats = players.Split(' ');
            // The minute is n % 60 in two digits, so hand 201 is stamped 20:21:00, and numbers 60
            // apart share a time. The table is always Alpha 6-max with seat 1 on the button.
            return $"PokerStars Hand #{n}:  {game} - 2020/01/15 20:{n % 60:00}:00 ET\nTable 'Alpha' 6-max Seat #1 is the button\n"
                + string.Concat(seats.Select((x, i) => $"Seat {i + 1}: {x} ($10 in chips)\n"))
                + $"{seats[1]}: posts small blind $0.05\n{seats[2]}: posts big blind $0.10\n*** HOLE CARDS ***\n{lines}\n\n";
        }

        /// <summary>
        /// Fish (button) and Villain2 (small blind) limp, Hero checks his big blind, bets the
        /// three-way flop and wins 0.30 (0.20 more than he put in).
        /// </summary>
        public static string PokerStarsLimped(long n) => PokerStarsSpot(n, "Hold'em No Limit ($0.05/$0.10 USD)", "Fish Villain2 Hero",
            "Dealt to Hero [7c 2d]\nFish: calls $0.10\nVillain2: calls $0.05\nHero: checks\n*** FLOP *** [2c 7d 9h]\nVillain2: checks\nHero: bets $0.30\n"
            + "Fish: folds\nVillain2: folds\nUncalled bet ($0.30) returned to Hero\nHero collected $0.30 from pot");

        /// <summary>
        /// The same hand in WPN's layout: UTC time, actions without colons, and the pot collected
        /// from the main pot.
        /// </summary>
        public static string Wpn(long n) => $@"Game Hand #{n} - Holdem(No Limit) - $0.05/$0.10 - 2020/01/15 20:00:00 UTC
Table 'Beta' 6-max Seat #1 is the button
Seat 1: Hero ($10)
Seat 2: Villain1 ($10)
Seat 3: Villain2 ($10)
Villain1 posts the small blind $0.05
Villain2 posts the big blind $0.10
*** HOLE CARDS ***
Dealt to Hero [Ah Kd]
Hero raises $0.30 to $0.30
Villain1 folds
Villain2 calls $0.20
*** FLOP *** [2c 7d 9h]
Villain2 checks
Hero bets $0.40
Villain2 folds
Uncalled bet ($0.40) returned to Hero
Hero collected $0.65 from main pot
*** SUMMARY ***
Total pot $0.65 | Rake $0

";

        /// <summary>
        /// Winamax's layout puts n inside the HandId between fixed parts and amounts in euros; the
        /// blinds come under their own heading, before the hole cards.
        /// </summary>
        public static string Winamax(long n) => $@"Winamax Poker - CashGame - HandId: #77-{n}-1579118400 - Holdem no limit (0.05€/0.10€) - 2020/01/15 20:00:00 UTC
Table: 'Epsilon' 6-max (real money) Seat #1 is the button
Seat 1: Hero (10€)
Seat 2: Villain1 (10€)
Seat 3: Villain2 (10€)
*** ANTE/BLINDS ***
Villain1 posts small blind 0.05€
Villain2 posts big blind 0.10€
Dealt to Hero [Ah Kd]
*** PRE-FLOP ***
Hero raises 0.20€ to 0.30€
Villain1 folds
Villain2 calls 0.20€
*** FLOP *** [2c 7d 9h]
Villain2 checks
Hero bets 0.40€
Villain2 folds
Hero collected 0.65€ from pot
*** SUMMARY ***
Total pot 0.65€ | No rake

";

        /// <summary>
        /// Party's layout: amounts in brackets with the currency, cards spaced inside brackets, and
        /// a closing wins line with no summary totals.
        /// </summary>
        public static string Party(long n) => $@"***** Hand History for Game {n} *****
$0.05/$0.10 USD NL Texas Hold'em - Wednesday, January 15, 20:00:00 CET 2020
Table Gamma (Real Money)
Seat 1 is the button
Total number of players : 3/6
Seat 1: Hero ( $10 USD )
Seat 2: Villain1 ( $10 USD )
Seat 3: Villain2 ( $10 USD )
Villain1 posts small blind [$0.05 USD].
Villain2 posts big blind [$0.10 USD].
** Dealing down cards **
Dealt to Hero [  Ah Kd ]
Hero raises [$0.30 USD]
Villain1 folds
Villain2 calls [$0.20 USD]
** Dealing Flop ** [ 2c, 7d, 9h ]
Villain2 checks
Hero bets [$0.40 USD]
Villain2 folds
Hero wins $0.65 USD

";

        /// <summary>
        /// 888poker's layout repeats n in two header lines and writes the date day first.
        /// </summary>
        public static string Pacific(long n) => $@"#Game No : {n}
***** 888poker Hand History for Game {n} *****
$0.05/$0.10 Blinds No Limit Holdem - *** 15 01 2020 20:00:00
Table Delta 6 Max (Real Money)
Seat 1 is the button
Total number of players : 3
Seat 1: Hero ( $10 )
Seat 2: Villain1 ( $10 )
Seat 3: Villain2 ( $10 )
Villain1 posts small blind [$0.05]
Villain2 posts big blind [$0.10]
** Dealing down cards **
Dealt to Hero [ Ah, Kd ]
Hero raises [$0.30]
Villain1 folds
Villain2 calls [$0.20]
** Dealing flop ** [ 2c, 7d, 9h ]
Villain2 checks
Hero bets [$0.40]
Villain2 folds
** Summary **
Hero collected [ $0.65 ]

";

        /// <summary>
        /// An iPoker session of one game per number, each game alike except its gamecode; with no
        /// numbers the session holds no game.
        /// </summary>
        public static string IPokerSession(params long[] numbers)
        {
            // Array.ConvertAll maps each number to a game element, and Concat joins them in the
            // order given.
            string games = string.Concat(System.Array.ConvertAll(numbers, n => $@"<game gamecode=""{n}"">
<general><startdate>2020-01-15 20:00:00</startdate><players>
<player seat=""1"" name=""Hero"" chips=""€10"" dealer=""1"" win=""€0.65""/>
<player seat=""2"" name=""Villain1"" chips=""€10"" dealer=""0"" win=""€0""/>
<player seat=""3"" name=""Villain2"" chips=""€10"" dealer=""0"" win=""€0""/>
</players></general>
<round no=""0""><action no=""1"" player=""Villain1"" sum=""€0.05"" type=""1""/><action no=""2"" player=""Villain2"" sum=""€0.10"" type=""2""/></round>
<round no=""1""><cards type=""Pocket"" player=""Hero"">HA DK</cards>
<action no=""3"" player=""Hero"" sum=""€0.30"" type=""23""/><action no=""4"" player=""Villain1"" sum=""€0"" type=""0""/><action no=""5"" player=""Villain2"" sum=""€0.20"" type=""3""/></round>
<round no=""2""><cards type=""Flop"">C2 D7 H9</cards>
<action no=""6"" player=""Villain2"" sum=""€0"" type=""4""/><action no=""7"" player=""Hero"" sum=""€0.40"" type=""5""/><action no=""8"" player=""Villain2"" sum=""€0"" type=""0""/></round>
</game>
"));
            // The general block gives game type, table, currency, blinds and hero nickname once
            // for every game in the session.
            return $@"<session sessioncode=""777"">
<general><gametype>Holdem NL €0.05/€0.10</gametype><tablename>Zeta</tablename><currency>EUR</currency><smallblind>€0.05</smallblind><bigblind>€0.10</bigblind><nickname>Hero</nickname></general>
{games}</session>
";
        }
    }
}
