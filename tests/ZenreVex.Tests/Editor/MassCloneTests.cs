/*
 * These tests check MassCloneDialogResult's naming rules, the dialog view model's validation and
 * OK handling, and MassCloneHelper's cloning into the registered filter repository. ByParameters
 * builds a result whose ranges cover everything, so only the values a test narrows show up in
 * names and options. The cloning test runs in an EditorWorkDir, so clones land in a temporary
 * repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.PopupHudEditor;
using ZenreVex.User.Dialog.ViewModel;
using Range = ZenreVex.Common.Range;

namespace ZenreVex.Tests.Editor
{
    /// <summary>
    /// The mass clone dialog names the clones by parameters or by the custom filter's
    /// rules, refuses rules that name nothing, and clones each filter once.
    /// </summary>
    public class MassCloneTests
    {
        /// <summary>
        /// A zero-to-infinity stack range and 2 to 10 players narrow nothing, so neither adds to
        /// the name.
        /// </summary>
        private static MassCloneDialogResult ByParameters() => new MassCloneDialogResult
        {
            CloneByParameters = true,
            EffStackOnFirstActionRange = Range.ZeroToInf,
            PlayersCount = new Range(2, 10),
        };

        [Fact]
        public void ByParametersTheNameTellsTheNarrowedParameters()
        {
            MassCloneDialogResult result = ByParameters();
            // With nothing narrowed, the name is the base name unchanged.
            Assert.Equal("Base", result.GetNewFilterName("Base"));

            result.PlayerPosition = Positions.UTG;
            result.VillainPosition = Positions.BTN;
            result.EffStackOnFirstActionRange = new Range(10, 20);
            result.IsStacksizeInBB = true;
            result.PlayersCount = new Range(2, 6);
            // Each narrowed value adds one part: "UTG vs BTN", then "stack 10-20bb", then "players
            // 2-6", joined by commas.
            Assert.Equal("Base UTG vs BTN, stack 10-20bb, players 2-6", result.GetNewFilterName("Base"));

            // All seats narrow nothing; a stack in M says so.
            result.PlayerPosition = Positions.All;
            result.IsStacksizeInBB = false;
            result.PlayersCount = new Range(2, 10);
            // With Positions.All the hero part drops out, leaving "vs BTN"; 2 to 10 players adds
            // nothing; without IsStacksizeInBB the unit is M.
            Assert.Equal("Base vs BTN, stack 10-20M", result.GetNewFilterName("Base"));
        }

        [Fact]
        public void ByCustomFilterPrefixSuffixAndReplaceApply()
        {
            var result = new MassCloneDialogResult { CloneByCustomFilter = true, Prefix = "A ", SubstringToReplace = "6max", ReplaceStringValue = "9max" };
            // "6max" becomes "9max" and the prefix goes in front, giving "A 9max UTG".
            Assert.Equal("A 9max UTG", result.GetNewFilterName("6max UTG"));

            result.Suffix = " v2";
            result.ReplaceStringValue = " ";
            // With a blank replacement value, "6max" is kept and only the prefix and suffix apply.
            Assert.Equal("A 6max UTG v2", result.GetNewFilterName("6max UTG"));

            // Custom-filter mode with no naming rule throws, and so does a result with neither
            // mode chosen.
            Assert.Throws<InvalidOperationException>(() => new MassCloneDialogResult { CloneByCustomFilter = true }.GetNewFilterName("x"));
            Assert.Throws<InvalidOperationException>(() => new MassCloneDialogResult().GetNewFilterName("x"));
        }

        [Fact]
        public void TheDialogAcceptsOnlyRulesThatNameTheClones()
        {
            // The dialog opens by parameters, with no error and OK enabled.
            var window = new MassCloneDialogWindowViewModel(new List<int> { 1, 2 }, new MassCloneDialogResult());
            MassCloneDialogViewModel dialog = window.Content;
            Assert.True(dialog.CloneByParameters);
            Assert.Null(window.Error);
            Assert.True(window.OkCommand.CanExecute(null));

            dialog.CloneByParameters = false;
            dialog.CloneByCustomFilter = true;
            Assert.Equal(ZenreVex.Properties.PopupHudEditor.WrongNamingRules, window.Error);
            dialog.SubstringToReplace = "6max";
            // A substring to replace, with no value to put in its place, still counts as no rule,
            // and the error shows on the Prefix field.
            Assert.Equal(ZenreVex.Properties.PopupHudEditor.WrongNamingRules, dialog["Prefix"]);
            dialog.Prefix = "New ";
            // Once a prefix names the clones, the remaining error asks for a template filter, and
            // OK stays disabled.
            Assert.Equal(ZenreVex.Properties.PopupHudEditor.SelectFilterTemplate, window.Error);
            Assert.False(window.OkCommand.CanExecute(null));

            dialog.CustomFilter = new Filter { Name = "template" };
            Assert.Null(window.Error);

            bool closed = false;
            window.Closed += () => closed = true;
            // OK closes the window, and Result keeps the dialog's rules: the prefix applies and
            // "6max" stays as it is.
            window.OkCommand.Execute(null);
            Assert.True(closed);
            Assert.Equal("New 6max", window.Result.GetNewFilterName("6max"));
        }

        [Fact]
        public void EachFilterIsClonedOnceAndNarrowedByTheParameters()
        {
            using (var dir = new EditorWorkDir())
            {
                // The source is saved in the temporary repository, so clones are searched and
                // stored beside it.
                Filter source = dir.AddFilter(7, "Cbet");
                MassCloneDialogResult result = ByParameters();
                result.PlayerPosition = Positions.CO;
                result.PlayersCount = new Range(2, 6);

                var helper = new MassCloneHelper();
                Filter clone = helper.CloneFilter(source, result);
                // The same helper returns the same clone for the same source instead of cloning it
                // again.
                Assert.Same(clone, helper.CloneFilter(source, result));
                Assert.NotEqual(source.Id, clone.Id);
                Assert.Equal("Cbet CO, players 2-6", clone.Name);
                Assert.Equal((double)Positions.CO, clone.HandOptions[HandOptionParameters.PlayersPosition]);
                Assert.Equal(6, clone.HandOptions[HandOptionParameters.PlayersInHandRight]);
                Assert.Contains(dir.Filters.ListObjects, x => x.Id == clone.Id);
                // Cloning leaves the source's hand options empty.
                Assert.Empty(source.HandOptions);

                // A second mass clone finds the clone by its name and takes it, unless told to overwrite.
                Assert.Same(clone, new MassCloneHelper().CloneFilter(source, result));
                result.OverwriteExistingFiltersWithSameName = true;
                Filter overwritten = new MassCloneHelper().CloneFilter(source, result);
                Assert.Equal(clone.Id, overwritten.Id);
                // Overwriting reuses the clone's Id, so the repository still holds just the source
                // and one clone.
                Assert.Equal(2, dir.Filters.ListObjects.Count);

                // Display conditions of a copy follow the same parameters.
                var options = new DisplayOptions();
                result.EffStackOnFirstActionRange = new Range(10, 20);
                // With IsEffStackAmongVpiped set, the stack range goes to the among-VPIP option,
                // and the plain range stays zero to infinity.
                result.IsEffStackAmongVpiped = true;
                helper.SetDisplayOptions(options, result);
                Assert.Equal(Positions.CO, options.Position);
                Assert.Equal(new Range(10, 20), options.EffStackOnFirstActionAmongVpipedRange);
                Assert.True(options.EffStackOnFirstActionRange.IsZeroToInf);
                Assert.Equal(new Range(2, 6), options.InitialPlayersRange);
            }
        }
    }
}
