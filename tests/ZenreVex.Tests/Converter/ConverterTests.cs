/*
 * Checks FilterConverter, which turns filters held in the old model into the current Filter model.
 * One test writes three old filters and some marker files into a temporary working directory, then
 * checks where the converted, encrypted filters end up. Another converts one richly filled filter
 * in memory and compares every mapped field. A theory turns expression strings into card trees and
 * compares them through Describe. Marks and Cells give each cell id of the expressions its own old
 * flop flag, so a converted cell can be traced back to its id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using ConvertFrom2_0Lib;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using Old = ConvertFrom2_0Lib.Old;
using Range = ZenreVex.Common.Range;

namespace ZenreVex.Tests.Converter
{
    /// <summary>
    /// Filters saved by version 2.0 (written here with the old model) turned into the current
    /// model. ConvertFilters works in the current directory, so it shares the collection of the
    /// other tests that change it.
    /// </summary>
    [Collection("CurrentDirectory")]
    public class ConverterTests
    {
        /// <summary>
        /// Cells of the test expressions, told apart by one flop flag each that keeps its name.
        /// </summary>
        private static readonly Dictionary<int, Old.FlopBoard> Marks = new Dictionary<int, Old.FlopBoard>
        {
            { 1, Old.FlopBoard.HighCardA }, { 2, Old.FlopBoard.HighCardK }, { 3, Old.FlopBoard.HighCard72 }, { 12, Old.FlopBoard.ThreeOnBoard },
        };

        /// <summary>
        /// This is a property, so every read builds a new dictionary of new cells. Each filter and
        /// each theory case gets its own copy, and adding key 7 later touches no other test.
        /// </summary>
        private static Dictionary<int, Old.HandStrengthFilterCell> Cells =>
            Marks.ToDictionary(x => x.Key, x => new Old.HandStrengthFilterCell { FlopBoardMask = x.Value });

        /// <summary>
        /// The card as text: cells by their id, operators by name, nested cards in brackets.
        /// </summary>
        private static string Describe(ProtoObject item)
        {
            // Renders a card tree as text so that a whole conversion can be checked with one
            // string comparison.
            switch (item)
            {
                case HandStrengthCardCell cell:
                    // The old and new flop masks are different enum types, so they are matched by
                    // their text. Single throws if a converted mask matches no mark or more than
                    // one, which fails the test.
                    return Marks.Single(x => x.Value.ToString() == cell.FlopBoardMask.ToString()).Key.ToString();
                case HandStrengthCardOperator op:
                    // Operators are shown by their enum names, for example OR, AND, NOT and ORNOT.
                    return op.Operator.ToString();
                default:
                    // Any other item is taken to be a card: its items are rendered recursively,
                    // joined by spaces and wrapped in brackets, giving "(1 OR 2)" for a two-cell
                    // OR.
                    return "(" + string.Join(" ", ((HandStrengthCard)item).Items.Select(Describe)) + ")";
            }
        }

        /// <summary>
        /// Only id 1 is marked as base. HeroOnBB is set so the hand options can be traced, and
        /// every filter gets the expression "1|2" over the shared cells.
        /// </summary>
        private static Old.Filter OldFilter(int id, string name)
        {
            var filter = new Old.Filter { Id = id, Name = name, IsBase = id == 1 };
            filter.HandOptions[Old.HandOptionParameters.HeroOnBB] = 1;
            filter.HandStregth.SystemStr = "1|2";
            filter.HandStregth.DicId_HandStrengthCell = Cells;
            return filter;
        }

        [Fact]
        public void ConvertFiltersSavesEachFilterInTheFolderOfItsMarker()
        {
            // ConvertFilters and every path below depend on the working directory, so it is saved
            // here and restored in finally.
            string oldDirectory = Environment.CurrentDirectory;
            // The code writes Windows paths, which on Linux make names beside the current
            // directory: the current directory is a folder inside the temporary root.
            string root = Path.Combine(Path.GetTempPath(), "converter-" + Guid.NewGuid().ToString("N"));
            // The working directory is a folder inside root, so deleting root also removes any
            // entries created beside it.
            Directory.CreateDirectory(Path.Combine(root, "cwd"));
            try
            {
                Environment.CurrentDirectory = Path.Combine(root, "cwd");
                // The old filters folder is built with backslashes, the form the converter
                // expects.
                string oldDir = Environment.CurrentDirectory + "\\Config\\Filters\\";
                // Marker files in this tree decide which folder each converted filter goes to.
                string markers = Environment.CurrentDirectory + "\\Config\\Editor\\FilterList";
                Directory.CreateDirectory(oldDir);
                Directory.CreateDirectory(Path.Combine(markers, "Preflop"));
                // Writes the filters with the old protobuf model, as a file from the old format
                // would have been written.
                var saver = new SaveLoadObjectProto(Old.ProtobufOldModel.Model);
                saver.SaveObject(Path.Combine(oldDir, "a.filter"), OldFilter(1, "Fold to 3bet"));
                saver.SaveObject(Path.Combine(oldDir, "b.filter"), OldFilter(2, "Limp"));
                saver.SaveObject(Path.Combine(oldDir, "c.filter"), OldFilter(3, "Cbet"));
                // Markers are empty files named after the filter plus ".f". One sits in the
                // Preflop subfolder and one at the top of the tree, while Cbet gets no marker.
                File.WriteAllText(Path.Combine(markers, "Preflop", "Fold to 3bet.f"), "");
                File.WriteAllText(Path.Combine(markers, "Limp.f"), "");

                FilterConverter.ConvertFilters();

                // The folder where converted filters are stored.
                string dir = PathsProvider.GetAbsoluteDir<Filter>();
                // The marker's subfolder is a real folder (found by Directory.GetFiles), so its
                // separator is the platform's; the file name is joined with a backslash.
                Filter fold = LockedObjectHelper.DecryptAndLoad<Filter>(dir + Path.DirectorySeparatorChar + "Preflop\\Fold to 3bet[1].filter");
                // The converted file name is the filter name followed by its id in brackets. Id,
                // name and base flag are all carried over.
                Assert.Equal((1, "Fold to 3bet", true), (fold.Id, fold.Name, fold.IsBase));
                // The old HeroOnBB key is mapped to HeroOnBb, and its value is kept.
                Assert.Equal(1, fold.HandOptions[HandOptionParameters.HeroOnBb]);
                // The old expression "1|2" becomes an OR card over the cells with ids 1 and 2.
                Assert.Equal("(1 OR 2)", Describe(fold.HandStregth.Card));
                // A marker at the root of the tree puts the filter where one without a marker goes.
                Assert.Equal("Limp", LockedObjectHelper.DecryptAndLoad<Filter>(dir + "\\Limp[2].filter").Name);
                // Cbet has no marker, so it lands at the top of the folder. It is not base because
                // its id is not 1.
                Assert.False(LockedObjectHelper.DecryptAndLoad<Filter>(dir + "\\Cbet[3].filter").IsBase);
                // The marker tree is removed once conversion is done.
                Assert.False(Directory.Exists(markers));
            }
            finally
            {
                Environment.CurrentDirectory = oldDirectory;
                // Deletes root recursively, including the working directory and anything written
                // beside it.
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void ConvertFilterMapsNamesSplitsFlagsAndOpensSentinelRanges()
        {
            var old = OldFilter(5, "Raise");
            // With the default-groups flag set, the converted GroupsIds comes out empty, while
            // BoardGroupsIds is copied as it stands.
            old.IsPostflopDiagramGroupsDefault = true;
            old.GroupsIds = new List<int> { 3 };
            old.BoardGroupsIds = new List<int> { 4, 5 };
            old.BetSizing.BetSizingOptions.Add(new Old.BetSizingOption
            {
                ActionType = ActionTypes.Bet, HandStage = HandStage.Postflop, Description = "half", AmountRange = new Old.Range(0.5, 0.75), ToPot = true
            });
            // The old negative flag is inverted: true here gives BuildSecondDiagram false.
            old.BuildStatRules.DoNotBuildSecondDiagram = true;
            // A preflop range with any false entry gives IsFullPreflopRange false.
            old.HandStregth.PreflopRange = new[] { true, false };
            old.HandStregth.SystemStr = "7";
            old.HandStregth.DicId_HandStrengthCell[7] = new Old.HandStrengthFilterCell
            {
                FlopBoardMask = Old.FlopBoard.HighCardQJ | Old.FlopBoard.ThreeOnBoard, TurnBoardMask = Old.TurnBoard.KJ,
                RiverBoardMask = Old.RiverBoard.TLower | Old.RiverBoard.RiverIsOvercard, HandValueStreet = Streets.Flop, HandValueMask = Old.HandValues.TwoPairOrTrips
            };
            var action = new Old.ActionInFilter { Type = ActionTypes.Raise, IsHerosAction = true, Positions = Positions.BTN | Positions.CO, IsStatRangesAppliedToLeftVillains = true };
            action.Pars[Old.ActionParameters.IsFirstOnStreet] = 1;
            action.Pars[Old.ActionParameters.AmountToPotLeft] = 0.5;
            // -1 works as an open-right sentinel and becomes positive infinity after conversion.
            action.Pars[Old.ActionParameters.AmountToPotRight] = -1;
            // double.MaxValue as an upper bound also becomes positive infinity.
            action.StatRanges.Add(new Old.FilterStatRange { FilterId = 7, Range = new Old.Range(10, double.MaxValue), MinOpportuniesCount = 20 });
            // Empty street details convert to null.
            old.Streets.Add(new Old.StreetFilterOptions { Street = Streets.Preflop, StreetDetails = new Old.StreetDetails() });
            old.Streets.Add(new Old.StreetFilterOptions
            {
                Street = Streets.Flop, StreetDetails = new Old.StreetDetails { PlayersRight = 3, InitialPotLeft = 5 },
                Actions = { new Old.ActionList { List = { action } } }
            });

            Filter filter = FilterConverter.ConvertFilter(old);

            Assert.Equal((5, "Raise"), (filter.Id, filter.Name));
            Assert.Empty(filter.GroupsIds);
            Assert.Equal(new[] { 4, 5 }, filter.BoardGroupsIds);
            BetSizingOption option = Assert.Single(filter.BetSizing.BetSizingOptions);
            Assert.Equal((ActionTypes.Bet, HandStage.Postflop, "half", true), (option.ActionType, option.HandStage, option.Description, option.ToPot));
            Assert.Equal(new Range(0.5, 0.75), option.AmountRange);
            Assert.False(filter.BuildSecondDiagram);

            Assert.False(filter.HandStregth.IsFullPreflopRange);
            var cell = Assert.IsType<HandStrengthCardCell>(Assert.Single(filter.HandStregth.Card.Items));
            // Combined old flags are split into single ones: HighCardQJ becomes HighCardQ and
            // HighCardJ, while ThreeOnBoard is kept.
            Assert.Equal(FlopBoard.HighCardQ | FlopBoard.HighCardJ | FlopBoard.ThreeOnBoard, cell.FlopBoardMask);
            // The old turn flag KJ becomes K, Q and J.
            Assert.Equal(TurnBoard.K | TurnBoard.Q | TurnBoard.J, cell.TurnBoardMask);
            // TLower becomes T, Nine, Eight and Seven, and RiverIsOvercard is kept.
            Assert.Equal(RiverBoard.T | RiverBoard.Nine | RiverBoard.Eight | RiverBoard.Seven | RiverBoard.RiverIsOvercard, cell.RiverBoardMask);
            // The old hand value applies to the street named in HandValueStreet, so the flop mask
            // gets PairSecond, PairThird and Set, and the turn mask stays zero.
            Assert.Equal(HandValues.PairSecond | HandValues.PairThird | HandValues.Set, cell.FlopHandValueMask);
            Assert.Equal((HandValues)0, cell.TurnHandValueMask);

            Assert.Null(filter.Streets[0].StreetDetails);
            StreetFilterOptions flop = filter.Streets[1];
            // PlayersRight 3 gives a player-count range of 2 to 3. InitialPotLeft 5 alone gives a
            // pot range from 5 to infinity.
            Assert.Equal(new Range(2, 3), flop.StreetDetails.InitialPlayersCountRange);
            Assert.Equal(new Range(5, double.PositiveInfinity), flop.StreetDetails.InitialPotRange);
            ActionInFilter converted = Assert.Single(Assert.Single(flop.ActionRows).Actions);
            Assert.Equal((ActionTypes.Raise, true, Positions.BTN | Positions.CO, true),
                (converted.Type, converted.IsPlayersAction, converted.Positions, converted.IsStatRangesAppliedToLeftVillains));
            // IsFirstOnStreet is mapped to IsFirst, and the -1 right bound is opened to infinity.
            Assert.Equal(new Dictionary<ActionParameters, double>
            {
                { ActionParameters.IsFirst, 1 }, { ActionParameters.AmountToPotLeft, 0.5 }, { ActionParameters.AmountToPotRight, double.PositiveInfinity }
            }, converted.Pars);
            FilterStatRange statRange = Assert.Single(converted.StatRanges);
            // The filter id and the minimum opportunity count are copied, and the MaxValue bound
            // becomes infinity.
            Assert.Equal((7, new Range(10, double.PositiveInfinity), 20), (statRange.FilterId, statRange.Range, statRange.MinOpportuniesCount));
        }

        /// <summary>
        /// These cases show how expressions are parsed. &amp; binds tighter than |, equal operators
        /// nest to the right, and a leading ! becomes NOT, while |! becomes the single ORNOT
        /// operator. Brackets make nested cards, spaces are ignored, and a lone cell is still
        /// wrapped in a card.
        /// </summary>
        [Theory]
        [InlineData("12", "(12)")]
        [InlineData("1 & !2", "(1 AND NOT 2)")]
        [InlineData("1|2", "(1 OR 2)")]
        [InlineData("!1|2&3", "(NOT 1 OR (2 AND 3))")]
        [InlineData("1&(2|!12)", "(1 AND (2 ORNOT 12))")]
        [InlineData("(1|2)&3", "((1 OR 2) AND 3)")]
        [InlineData("1|2|3", "(1 OR (2 OR 3))")]
        [InlineData("1&(2&(3&12))|1", "((1 AND (2 AND (3 AND 12))) OR 1)")]
        [InlineData("2|(1&(3&12))&1", "(2 OR ((1 AND (3 AND 12)) AND 1))")]
        public void ExpressionBecomesCardTree(string expression, string expected)
        {
            // Each case gets a fresh set of cells from the Cells property.
            Assert.Equal(expected, Describe(FilterConverter.ConvertExpressionToCard(expression, Cells)));
        }
    }
}
