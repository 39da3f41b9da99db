/*
 * Each test drives the filter editor's view models the way the UI would, with commands, tab
 * selection and property setters, and then reads the result back with GetModel into a fresh
 * Filter. Most tests run inside an EditorWorkDir, so the filter and group repositories the editor
 * finds through Workflow point at a temporary folder and are put back afterwards. Undo and redo
 * are called on the FilterViewModel and act on whichever tab is selected at that moment. The pack
 * test swaps a private static set on LicenseProvider and restores it in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;
using ZenreVex.FilterEditor;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.PopupHudEditor;
using ZenreVex.Poker;
using Range = ZenreVex.Common.Range;

namespace ZenreVex.Tests.Editor
{
    /// <summary>
    /// The filter editor's bet sizing (one unit at a time, no condition as an empty list),
    /// undo and redo of the selected tab, its other tabs' rules, and filters of packs that can't be
    /// edited.
    /// </summary>
    public class FilterEditorTests
    {
        [Fact]
        public void ABetSizingUnitExcludesTheOthersButLoadingKeepsWhatWasStored()
        {
            // The model is built with two units set at once; the view model keeps both, so loading
            // does not enforce the one-unit rule.
            var option = new BetSizingOptionViewModel(new BetSizingOption { ToPot = true, InBB = true, AmountRange = new Range(1, 2) });
            Assert.True(option.ToPot);
            Assert.True(option.InBB);

            // Setting one unit clears every other unit, including ToPrevAction, which was already
            // false.
            option.InM = true;
            Assert.False(option.ToPot);
            Assert.False(option.InBB);
            Assert.False(option.ToPrevAction);

            option.ToPrevAction = true;
            Assert.False(option.InM);
            // Turning the only set unit off leaves no unit at all, and GetModel saves it that way
            // without touching AmountRange.
            option.ToPrevAction = false;
            BetSizingOption saved = option.GetModel(new BetSizingOption());
            Assert.False(saved.ToPot || saved.InBB || saved.InM || saved.ToPrevAction);
            Assert.Equal(new Range(1, 2), saved.AmountRange);
        }

        [Fact]
        public void NoBetSizingConditionIsAnEmptyListAndAddingOneIsUndoneInItsTab()
        {
            using (new EditorWorkDir())
            {
                var filter = new FilterViewModel(new Filter { Id = 3, Name = "Steal" });
                BetSizingTabViewModel tab = filter.BetSizing;
                // A filter with no bet sizing options starts with its tab in the default state.
                Assert.True(tab.IsDefault);

                // As the tab control does: the old tab is left, the new one chosen.
                filter.ActionTab.IsSelected = false;
                // Deselecting first and then selecting is what moves SelectedTab, and undo is
                // routed through SelectedTab.
                tab.IsSelected = true;
                Assert.Same(tab, filter.SelectedTab);
                tab.BetSizingOptions.AddNewItemCommand.Execute(null);
                Assert.False(tab.IsDefault);
                BetSizingOption added = filter.GetModel(new Filter()).BetSizing.BetSizingOptions[0];
                // A newly added option defaults to a Bet sized to pot.
                Assert.True(added.ToPot);
                Assert.Equal(ActionTypes.Bet, added.ActionType);

                filter.UndoExecute();
                Assert.True(tab.IsDefault);
                // Undo leaves an empty options list, which is how "no condition" is stored, and
                // the tab is default again.
                Assert.Empty(filter.GetModel(new Filter()).BetSizing.BetSizingOptions);
                filter.RedoExecute();
                Assert.Single(filter.GetModel(new Filter()).BetSizing.BetSizingOptions);

                // Undo acts on the selected tab only: the actions tab has nothing to undo.
                tab.IsSelected = false;
                // With the actions tab selected, undo finds no steps there, so the bet sizing
                // option added earlier stays.
                filter.ActionTab.IsSelected = true;
                filter.UndoExecute();
                Assert.Single(filter.GetModel(new Filter()).BetSizing.BetSizingOptions);
            }
        }

        [Fact]
        public void ActionsGoToTheSelectedStreetsLastRowAndOnlyStreetsWithRowsAreSaved()
        {
            using (new EditorWorkDir())
            {
                var filter = new FilterViewModel(new Filter { Id = 4, Name = "Cbet" });
                FilterActionTabViewModel actions = filter.ActionTab;
                actions.IsSelected = true;
                // AddActionCommand appends to the last row of the selected street and creates that
                // row if the street has none.
                actions.SelectedStreet = actions.Streets.First(x => x.Street == Streets.Flop);
                actions.AddActionCommand.Execute(actions.ActionChoices.First(x => x.Type == ActionTypes.Bet && x.IsPlayersAction));
                actions.AddActionCommand.Execute(actions.ActionChoices.First(x => x.Type == ActionTypes.Call && !x.IsPlayersAction));

                // Only the flop is saved, because the other streets have no rows.
                StreetFilterOptions flop = Assert.Single(filter.GetModel(new Filter()).Streets);
                Assert.Equal(Streets.Flop, flop.Street);
                Assert.Equal(new[] { (ActionTypes.Bet, true), (ActionTypes.Call, false) },
                    Assert.Single(flop.ActionRows).Actions.Select(x => (x.Type, x.IsPlayersAction)));

                // Each click is one undo step; the first also took away the row it made.
                filter.UndoExecute();
                // The first undo removes only the call.
                Assert.Single(Assert.Single(filter.GetModel(new Filter()).Streets).ActionRows[0].Actions);
                filter.UndoExecute();
                // The second undo removes the bet and the row it created, and a street with no
                // rows is not saved.
                Assert.Empty(filter.GetModel(new Filter()).Streets);
            }
        }

        [Fact]
        public void TheTabsWriteBackTheirPartsOfTheFilter()
        {
            using (new EditorWorkDir())
            {
                // The padded name is saved trimmed, as "Steal".
                var source = new Filter { Id = 3, Name = "  Steal  " };
                source.HandOptions[HandOptionParameters.BBLeft] = 2;
                source.HandOptions[HandOptionParameters.BBRight] = 4;
                source.HandOptions[HandOptionParameters.IsZoom] = 1;
                // Two preflop rows, so removing one later can be checked against the untouched
                // source.
                source.Streets.Add(new StreetFilterOptions { Street = Streets.Preflop, ActionRows = { new ActionRow(), new ActionRow() } });
                var filter = new FilterViewModel(source);

                filter.PreflopTab.BigBlindRange.Right = 8;
                // Switching zoom off removes the IsZoom key rather than storing zero.
                filter.PreflopTab.IsZoom = false;
                // The selected position is stored as the enum's numeric value cast to double.
                filter.PreflopTab.PlayersPosition.Items.Find(x => x.Position == Positions.SB).IsSelected = true;
                filter.HandStrengthTab.ExpressionPanelPanel.AddConditionCommand.Execute(null);
                // Two clicks give three items, condition, AND and condition, so the operator sits
                // at index 1.
                filter.HandStrengthTab.ExpressionPanelPanel.AddConditionCommand.Execute(null);
                filter.ActionTab.IsSelected = true;
                // The actions tab is selected first so that this removal becomes an undo step of
                // that tab.
                filter.ActionTab.RemoveActionRow(filter.ActionTab.Streets[0].ActionRows[0]);

                Filter saved = filter.GetModel(new Filter());
                Assert.Equal("Steal", saved.Name);
                Assert.Equal(8, saved.HandOptions[HandOptionParameters.BBRight]);
                Assert.False(saved.HandOptions.ContainsKey(HandOptionParameters.IsZoom));
                // PlayersInHandLeft was never set, so no key is written for it.
                Assert.False(saved.HandOptions.ContainsKey(HandOptionParameters.PlayersInHandLeft));
                Assert.Equal((double)Positions.SB, saved.HandOptions[HandOptionParameters.PlayersPosition]);
                Assert.Equal(3, saved.HandStregth.Card.Items.Count);
                Assert.Equal(HandStrengthOperators.AND, ((HandStrengthCardOperator)saved.HandStregth.Card.Items[1]).Operator);
                Assert.Single(saved.Streets[0].ActionRows);
                // GetModel writes into the Filter it is given, and the source still has both rows.
                Assert.Equal(2, source.Streets[0].ActionRows.Count);

                // The actions tab is still selected, so undo brings back the removed row.
                filter.UndoExecute();
                Assert.Equal(2, filter.GetModel(new Filter()).Streets[0].ActionRows.Count);
            }
        }

        [Fact]
        public void AFilterOfAPackIsBlockedUnlessThePackIsBoughtAndTheFilterShown()
        {
            // The private static set of bought packs is read now and put back in finally, so later
            // tests see it as it was.
            FieldInfo packs = typeof(LicenseProvider).GetField("purchasedPacksIds", BindingFlags.NonPublic | BindingFlags.Static);
            object before = packs.GetValue(null);
            packs.SetValue(null, new HashSet<string> { "bought" });
            try
            {
                using (new EditorWorkDir())
                {
                    Assert.False(new FilterViewModel(new Filter { Id = 1, Name = "own" }).IsEditingBlocked);
                    // A pack that is not in the bought set blocks editing; a bought pack allows it
                    // unless the filter is hidden in the editor.
                    Assert.True(new FilterViewModel(new Filter { Id = 2, Name = "p", PackId = "not bought" }).IsEditingBlocked);
                    Assert.False(new FilterViewModel(new Filter { Id = 3, Name = "p", PackId = "bought" }).IsEditingBlocked);
                    Assert.True(new FilterViewModel(new Filter { Id = 4, Name = "p", PackId = "bought", IsHiddenInEditor = true }).IsEditingBlocked);

                    // In dialog mode, a blocked filter disables SaveCommand, and calling
                    // SaveExecute directly still sets no DialogResult.
                    var editor = new FilterEditorViewModel(new Filter { Id = 2, Name = "p", PackId = "not bought" }) { IsInDialogMode = true };
                    Assert.False(editor.SaveCommand.CanExecute(null));
                    editor.SaveExecute();
                    Assert.Null(editor.DialogResult);
                }
            }
            finally
            {
                packs.SetValue(null, before);
            }
        }

        [Fact]
        public void ANewFilterSavedInTheEditorIsListedInTheHudEditorAndBuiltInTheStats()
        {
            using (var dir = new EditorWorkDir())
            {
                // The panel is created before saving so that its PropertyChanged events can be
                // collected.
                var panel = new EditorEntitiesViewModel();
                var changed = new List<string>();
                panel.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

                // A new Filter gets the name "New filter" when it is saved.
                var editor = new FilterEditorViewModel(new Filter());
                editor.SaveExecute();

                Assert.Contains(nameof(EditorEntitiesViewModel.Filters), changed);
                Assert.Equal("New filter", Assert.Single(panel.Filters).Name);
                // The prepared-filters graph is built from the registered repository, so the
                // just-saved filter is its only root.
                Assert.Equal(editor.Filter.Model.Id, Assert.Single(new PreparedFiltersRepository().GetFiltersGraph().RootNodes).Filter.Id);
            }
        }

        [Fact]
        public void AStreetWithOnlyItsStartConditionsIsKept()
        {
            using (new EditorWorkDir())
            {
                var source = new Filter { Id = 5, Name = "Multiway flop" };
                // A street with start conditions and no action rows is kept, unlike the emptied
                // flop in the actions test.
                source.Streets.Add(new StreetFilterOptions { Street = Streets.Flop, StreetDetails = new StreetDetails { InitialPlayersCountRange = new Range(3, 6) } });
                var filter = new FilterViewModel(source);

                StreetFilterOptions flop = Assert.Single(filter.GetModel(new Filter()).Streets);
                Assert.Equal(new Range(3, 6), flop.StreetDetails.InitialPlayersCountRange);
            }
        }
    }
}
