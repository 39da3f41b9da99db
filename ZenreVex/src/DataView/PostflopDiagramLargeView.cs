/*
 * Builds the panel that expands a postflop bar. It shows a bold title, the filter's name or, when
 * the id finds no filter, the context's custom filter name. When the data has hands, a
 * three-column grid follows with one row per group that has hands: the abbreviation, a bar scaled
 * to the group's share, and the percent with the count. Last comes a list of the given hands, each
 * filled with the focused player and note groups where it lacks them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The postflop bar opened from a segment: each group of the filter in a row with its share of
    /// the player's hands, then the hands of the hovered group.
    /// </summary>
    public class PostflopDiagramLargeView : StackPanel
    {
        /// <summary>
        /// This is the length of a group holding all the hands; a group with 30 of 120 hands gets
        /// 160 * 30 / 120 = 40.
        /// </summary>
        private const double BarWidth = 160;

        public PostflopDiagramLargeView(PostflopDiagramDataProxy data, IFocusedPlayerProvider focusedPlayerProvider, List<NoteGroup> noteGroups,
            StatisticsViewContext context, int filterId, IEnumerable<HandViewProps> hands)
        {
            Children.Add(new TextBlock { Text = filterId.GetEntity<Filter>()?.Name ?? context.RangeResearchReportCustomFilter?.Name, FontWeight = FontWeights.Bold });
            // Skipping the grid at zero hands avoids dividing by a zero total in the bar widths;
            // the hands list below is still shown.
            if (data != null && data.TotalHands > 0)
            {
                var groups = new Grid().WithMargin(0, 4, 0, 0);
                groups.ColumnDefinitions.Add(GridLength.Auto.ToColumnDefinition());
                groups.ColumnDefinitions.Add(GridLength.Auto.ToColumnDefinition());
                groups.ColumnDefinitions.Add(GridLength.Auto.ToColumnDefinition());
                var cells = new List<PostflopDiagramCellRenderData>();
                foreach (PostflopDiagramCellDataProxy cellData in data.ListCellDataProxies.Where(x => x.HitedHandsCount > 0))
                {
                    // Passing the earlier cells gives each render data its chained start point;
                    // here only its colour, percent and count are used.
                    var cell = new PostflopDiagramCellRenderData(new PostflopDiagramCellContent(), cellData, data, cells);
                    cells.Add(cell);
                    // The row index is read before AddRow, so it is the index of the row being
                    // added.
                    int row = groups.RowDefinitions.Count;
                    groups.AddRow(GridUnitType.Auto, 1)
                        .Add(new TextBlock { Text = cell.FilterGroup?.Abbreviation, VerticalAlignment = VerticalAlignment.Center }, 0, row)
                        .Add(new Rectangle
                        {
                            Width = Math.Max(1, BarWidth * cell.HandsCount / data.TotalHands),
                            Height = 12,
                            Fill = cell.Background.ToBrush(),
                            HorizontalAlignment = HorizontalAlignment.Left,
                            Margin = new Thickness(8, 2, 8, 2)
                        }, 1, row)
                        .Add(new TextBlock { Text = $"{cell.Percents}% ({cell.HandsCount})", VerticalAlignment = VerticalAlignment.Center }, 2, row);
                }

                Children.Add(groups);
            }

            // A null sequence counts as empty, and with no hands the panel ends after the bars.
            List<HandViewProps> handsList = hands?.ToList() ?? new List<HandViewProps>();
            if (handsList.Count == 0)
                return;

            foreach (HandViewProps hand in handsList)
            {
                // Values already set on a hand are kept; all hands share the same noteGroups list.
                hand.PlayerInFocus ??= focusedPlayerProvider?.GetPlayerInFocus(hand.Hand);
                hand.NoteGroups ??= noteGroups;
            }

            // Capping the height at half the work area keeps a long hand list scrolling inside the
            // panel.
            Children.Add(new ListBox
            {
                ItemsSource = handsList.Select(x => new HandView(x)).ToList(),
                MaxHeight = SystemParameters.WorkArea.Height / 2,
                Background = Brushes.Transparent,
                Foreground = Brushes.White,
                BorderThickness = new Thickness(0),
                Margin = new Thickness(0, 8, 0, 0)
            });
        }
    }
}
