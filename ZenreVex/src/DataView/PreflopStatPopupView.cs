/*
 * Builds the body sections of a preflop stat popup from the shared Data, Context, Filter and
 * FilterId members. It builds the preflop range diagram area, a next-villain-actions row that uses
 * limp-specific raise/check values when the filter holds only preflop call actions, and a
 * collapsible bet sizing table. Each section is created with the fluent layout helpers, and the
 * diagram and bet sizing sections are attached to this view as they are built.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataView
{
    public partial class PreflopStatPopupView : StatPopupView
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private FrameworkElement LineBehindViews()
        {
            var options = new PreflopDiagramOptions()
            {
                SizeId = PreflopDiagramAllowedSizes.GetMaxSize().Id,
                FilterId = FilterId
            };

            // Both config flags must be set for the two-diagram layout; otherwise one diagram is
            // shown. The two diagrams differ only in their final boolean argument.
            if (ConfigPreflopDiagram.I.DisplayAlternativeRangeInStatInfo && ConfigPreflopDiagram.I.SeparateAlternativeRangeInStatInfo)
            {
                // Each diagram is clipped with a border value of 3, and the second is offset 16 to
                // the right of the first.
                return this.AddHorizontalStackPanel()
                    .WithChildren(
                        new PreflopDiagramViewLogical(options, Data, Context, false, 0, true)
                            .GetRootView()
                            .PackIntoClippingBorder(3),
                        new PreflopDiagramViewLogical(options, Data, Context, false, 0, false)
                            .GetRootView()
                            .PackIntoClippingBorder(3)
                            .WithMargin(16, 0, 0, 0))
                    .AlignToLeft()
                    .WithMargin(0, 8, 0, 0);
            }

            return this.AddChild(new PreflopDiagramViewLogical(options, Data, Context, false)
                .GetRootView()
                .PackIntoClippingBorder(3)
                .WithMargin(0, 8, 0, 0)
                .AlignToLeft());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void AddNextVillainActionsConsideringLimpFilter(Grid grid, int row)
        {
            // The limp-specific row is used only for call-only preflop filters. Every other filter
            // goes through the general AddNextVillActions path.
            if (Filter.ContainsOnlyPreflopCallActions())
            {
                var nextActionsStatDatas = Data.StatData.NextActionsStatDatas;
                // Null next-action data, or data without villain bet/check opportunities, falls
                // back to the general row instead of showing an empty limp line.
                if (nextActionsStatDatas != null && nextActionsStatDatas.HasVillBetCheckOpps)
                {
                    grid.AddChild(TitleTextBlock("Next Villain Actions"), 0, row);
                    grid.AddChild(TitleTextBlock("RX"), 1, row)
                        .WithMargin(16, 0, 0, 0);
                    // Shows the raise and check values joined as "raise/check", with the limp
                    // opportunity count passed alongside them.
                    grid.AddChild(StatTextBlock(
                            $"{nextActionsStatDatas.NextVillOnBBRaiseAgainstLimp.ValueString}/{nextActionsStatDatas.NextVillOnBBCheckAgainstLimp.ValueString}",
                            nextActionsStatDatas.NextVillOnBBAgainstLimpOpps), 2, row);
                }
                else
                {
                    AddNextVillActions(grid, row);
                }
            }
            else
            {
                AddNextVillActions(grid, row);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void AddBetSizing()
        {
            var betSizings = Filter.GetBetSizingOptions();

            // With no sizing options, the method returns without adding the grid or its expander.
            if (betSizings.Count == 0)
                return;

            var grid = new Grid().AddColumns(4, GridLength.Auto, 0);

            bool bExpanderAdded = false;

            // i counts the rows actually filled, which is separate from j. For example, with three
            // options where the second has zero cases, rows 0 and 1 hold the first and third.
            int i = 0;
            if (Data.StatData.BetSizingDataSet != null)
                for (int j = 0; j < betSizings.Count; j++)
                {
                    BetSizingOption betSizingOption = betSizings[j];

                    var statValue = Data.StatData.BetSizingDataSet.GetStatValue(betSizingOption.IdShort);
                    if (statValue.Cases == 0)
                        continue;//Added in v5.2.6 since at least GGPoker can skip filters none of options are presented.

                    // The expander is attached only when the first option with cases is found. If
                    // the dataset is null or every option has zero cases, no empty "Bet Sizing"
                    // section appears.
                    if (bExpanderAdded == false)
                    {
                        this.AddChild(grid.PackedIntoExpander(GetHeaderTextBlock("Bet Sizing")).SaveExpansionState(ConfigPopupsOnStats.I, "IsBetSizingsExpanded"))
                            .WithMargin(0, 8, 0, 0);
                        bExpanderAdded = true;
                    }

                    // The grid grows by one row before children are placed at row i, so it always
                    // has exactly i+1 rows at this point.
                    grid.AddRows(1);
                    grid.AddChild(TitleTextBlock(betSizingOption.Description), 0, i)
                        .AlignLeftCenter();

                    grid.AddChild(StatTextBlock(statValue.ValueString, statValue.Opps), 1, i, rowSpan: 1)
                        .AlignLeftCenter()
                        .WithMargin(8, 0, 0, 0)
                        .WithPreflopDiagramOnHover(new PreflopDiagramOptions(FilterId), Data, Context, false, betSizingOption.IdShort);//addded id for BetSizing display

                    // When no hero action exists, columns 2 and 3 of this row stay empty.
                    var herosAction = Data.StatData.BetSizingDataSet.GetNexHerosAction(betSizingOption.IdShort);
                    if (herosAction != null)
                    {
                        // The fold, call and raise values are joined in that order, with the folds
                        // opportunity count. The BX cell below uses the checks count instead.
                        grid.AddChild(StatTextBlock("→ FCR",
                                    $"{herosAction.HeroFoldsValue.ValueString}/{herosAction.HeroCallsValue.ValueString}/{herosAction.HeroRaisesValue.ValueString}",
                                    herosAction.HeroFoldsValue.Opps), 2, i, rowSpan: 1)
                            .WithMargin(8, 0, 0, 0);
                        grid.AddChild(StatTextBlock("BX",
                                    $"{herosAction.HeroBetsValue.ValueString}/{herosAction.HeroChecksValue.ValueString}",
                                    herosAction.HeroChecksValue.Opps), 3, i, rowSpan: 1)
                            .WithMargin(16, 0, 0, 0);
                    }

                    i++;
                }
        }
    }
}
