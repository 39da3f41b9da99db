using System.Linq;
using System.Windows;
using Common;
using System.Windows.Controls;
using System.Windows.Media;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The details of one stat in a popup, top to bottom: the filter's name with the stat's value
    /// and cases of its opportunities, then what the derived view adds (ranges, bet sizings, next
    /// actions), then the player's notes on the stat.
    /// </summary>
    public class StatPopupView : StackPanel
    {
        private static readonly Brush TitleBrush = Brushes.Gray;

        public readonly int FilterId;
        public readonly Filter Filter;
        public readonly StatisticsViewData Data;
        public readonly StatisticsViewContext Context;

        public StatPopupView(int filterId, StatisticsViewData data, StatisticsViewContext context)
        {
            FilterId = filterId;
            Filter = filterId.GetFilter();
            Data = data;
            Context = context;
            Orientation = Orientation.Vertical;

            AddChild(GetHeaderTextBlock(Filter?.Name));
            AddChild(new TextBlock { Text = $"{Data.StatData.StatValue.ValueString} ({Data.StatData.Cases}/{Data.StatData.Opportunities})", Foreground = Brushes.White })
                .WithMargin(0, 4, 0, 0);

            // Last, below what the derived view adds: the player's notes on the stat, saved when
            // the popup closes.
            Loaded += (s, e) =>
            {
                if (Children.OfType<StatNotesDialogView>().Any())
                    return;
                AddChild(new StatNotesDialogView(Data, Context, FilterId)).WithMargin(0, 8, 0, 0);
                Window window = Window.GetWindow(this);
                SaveNotesInWindowHelper.SetEnabled(window, true);
                SaveNotesInWindowHelper.SetPlayer(window, Data.Player);
            };
        }

        public T AddChild<T>(T child) where T : UIElement
        {
            Children.Add(child);
            return child;
        }

        public StackPanel AddHorizontalStackPanel()
        {
            return AddChild(new StackPanel { Orientation = Orientation.Horizontal });
        }

        public TextBlock GetHeaderTextBlock(string text)
        {
            return new TextBlock { Text = text, FontWeight = FontWeights.Bold, FontSize = 14, Foreground = Brushes.White };
        }

        public TextBlock TitleTextBlock(string text)
        {
            return new TextBlock { Text = text, Foreground = TitleBrush };
        }

        /// <summary>
        /// A value with its opportunities after it, as "25 (12)".
        /// </summary>
        public TextBlock StatTextBlock(string value, int opps)
        {
            return new TextBlock { Text = $"{value} ({opps})", Foreground = Brushes.White };
        }

        /// <summary>
        /// A titled value with its opportunities, as "BX 40/60 (12)".
        /// </summary>
        public TextBlock StatTextBlock(string title, string value, int opps)
        {
            var text = StatTextBlock(value, opps);
            text.Inlines.InsertBefore(text.Inlines.FirstInline, new System.Windows.Documents.Run(title + " ") { Foreground = TitleBrush });
            return text;
        }

        /// <summary>
        /// The villain's actions after the player's action of this stat in the row: fold, call
        /// or raise, and bet or check. Nothing when they were never recorded.
        /// </summary>
        public void AddNextVillActions(Grid grid, int row)
        {
            var villainsActions = Data.StatData.NextActionsStatDatas?.VillainsActions;
            if (villainsActions == null)
                return;

            grid.AddChild(TitleTextBlock("Next Villain Actions"), 0, row);
            grid.AddChild(StatTextBlock("FCR",
                    $"{villainsActions.HeroFoldsValue.ValueString}/{villainsActions.HeroCallsValue.ValueString}/{villainsActions.HeroRaisesValue.ValueString}",
                    villainsActions.HeroFoldsValue.Opps), 1, row)
                .WithMargin(16, 0, 0, 0);
            grid.AddChild(StatTextBlock("BX",
                    $"{villainsActions.HeroBetsValue.ValueString}/{villainsActions.HeroChecksValue.ValueString}",
                    villainsActions.HeroChecksValue.Opps), 2, row)
                .WithMargin(16, 0, 0, 0);
        }
    }
}
