/*
 * Shows a player's stack size in big blinds as a stat cell, with two variants for the effective
 * stack and the effective stack against the hero. Each instance subscribes to the stacksize
 * aggregator for its player's nickname and room when it is constructed. On each notification it
 * rebuilds its data from the new PlayerInHand, reruns the base Update and sets RequiresUpdate only
 * if the shown text changed. The subclasses supply their own number through GetValue, and the
 * shared GetStatValueString rounds that number for display.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    public class EffStacksizeVsHeroViewLogical : StacksizeViewLogical
    {
        public EffStacksizeVsHeroViewLogical(SystemStatCellContent statCellContent, StatisticsViewData data, StatisticsViewContext context)
            : base(statCellContent, data, context)
        {
            
        }
        public override double? GetValue(StatisticsViewData data, StatisticsViewContext context)
        {
            return data.PlayerInHand.EffStacksizeVsHeroInBBDynamic;
        }

        public override string GetStatValueString(StatisticsViewData data, StatisticsViewContext context)
        {
            // The hero's own row and a missing value both show "--" instead of a number.
            if (!data.PlayerInHand.EffStacksizeVsHeroInBBDynamic.HasValue || data.PlayerInHand.IsHero)
            {
                return "--";
            }

            return base.GetStatValueString(data, context);
        }

        public override string StatName => "Effective stack size vs. Hero's stack in big blinds";
    }

    public class EffStacksizeViewLogical : StacksizeViewLogical
    {
        public EffStacksizeViewLogical(SystemStatCellContent statCellContent, StatisticsViewData data, StatisticsViewContext context) 
            : base(statCellContent, data, context)
        {
            
        }
        public override double? GetValue(StatisticsViewData data, StatisticsViewContext context)
        {
            return data.PlayerInHand.EffStacksizeInBBDynamic;
        }

        public override string StatName => "Effective stack size in big blinds";
    }

    public class StacksizeViewLogical : SystemStatViewLogical
    {
        private readonly SystemStatCellContent statCellContent;
        private readonly StatisticsViewContext context;

        /// <summary>
        /// Only PlayerInHand is set on the new data, so the other members of StatisticsViewData,
        /// GameTypeStatData among them, are not filled in for later updates.
        /// </summary>
        private void OnDataChanged(PlayerInHand playerInHand)
        {
            this.Data = new StatisticsViewData
            {
                PlayerInHand = playerInHand
            };
            string oldValue = this.StatValueString;
            Update(this.statCellContent, Data, this.context);
            // Comparing the text before and after lets a change that rounds to the same string
            // skip a redraw; for example, 12.4 and 12.3 both show as 12.
            this.RequiresUpdate = oldValue != this.StatValueString;
        }

        public StacksizeViewLogical(SystemStatCellContent statCellContent, StatisticsViewData data, StatisticsViewContext context) : base()
        {
            this.statCellContent = statCellContent;
            this.context = context;
            this.Data = new StatisticsViewData
            {
                PlayerInHand = data.PlayerInHand
            };

            // The room is read from data.Hand only here; the stored Data keeps just the
            // PlayerInHand, as OnDataChanged does.
            this.context.PlayerStacksizeDataChangedEventAggregator.Subscribe(data.PlayerInHand.Nickname.ToNicknameRoom(data.Hand.Room), this.OnDataChanged);
            Update(statCellContent, this.Data, context);
        }

        public override double? GetValue(StatisticsViewData data, StatisticsViewContext context)
        {
            return Math.Max(0, data.PlayerInHand.StacksizeInBBDynamic);
        }

        public override string GetStatValueString(StatisticsViewData data, StatisticsViewContext context)
        {
            var stacksize = this.GetValue(data, context);
            if (!stacksize.HasValue)
            {
                return "--";
            }

            stacksize = Math.Max(0, stacksize.Value);
            // Stacks above 10 show as whole numbers and the rest keep one decimal: 23.6 gives 24,
            // while 10 exactly takes the second branch and 4.26 gives 4.3.
            if (stacksize > 10)
            {
                stacksize = stacksize.Value.Rounded(0);
            }
            else
            {
                stacksize = stacksize.Value.Rounded(1);
            }

            // The invariant culture always writes a dot as the decimal separator, whatever the
            // user's locale.
            return stacksize.Value.ToString(CultureInfo.InvariantCulture);
        }

        public override string StatName => "Stack size in big blinds";
    }
}
