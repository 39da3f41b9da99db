using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Replayer.Chips
{
    /// <summary>
    /// Lays out an amount as the replayer's chips: the fewest chips of the theme's values, stacked
    /// into heaps of one value each.
    /// </summary>
    public static class ChipHelper
    {
        /// <summary>
        /// The chips that make up the amount, largest first, taking as many of each value as fit
        /// (27 with values 1, 5 and 25 gives 25, 1, 1). What is smaller than the smallest chip is
        /// left out.
        /// </summary>
        public static List<ReplayerChip> GetChips(double amount, List<ReplayerChip> chipValues)
        {
            var result = new List<ReplayerChip>();
            if (chipValues == null || amount <= 0)
                return result;

            double left = amount;
            foreach (ReplayerChip chip in chipValues.Where(x => x.Value > 0).OrderByDescending(x => x.Value))
            {
                // The small tolerance keeps 0.3 from reading as 0.29999 chips of 0.1.
                int count = (int)Math.Floor(left / chip.Value + 1e-9);
                for (int i = 0; i < count; i++)
                    result.Add(chip);
                left -= count * chip.Value;
            }
            return result;
        }

        /// <summary>
        /// The chips in heaps: one value per heap, at most maxChipsInHeap chips in one, at most
        /// maxHeaps heaps; chips beyond that are not drawn.
        /// </summary>
        public static List<List<ReplayerChip>> GetChipHeaps(List<ReplayerChip> chips, int maxHeaps, int maxChipsInHeap)
        {
            var heaps = new List<List<ReplayerChip>>();
            if (chips == null || maxHeaps <= 0 || maxChipsInHeap <= 0)
                return heaps;

            foreach (IGrouping<double, ReplayerChip> sameValue in chips.GroupBy(x => x.Value).OrderByDescending(x => x.Key))
            {
                List<ReplayerChip> valueChips = sameValue.ToList();
                for (int i = 0; i < valueChips.Count && heaps.Count < maxHeaps; i += maxChipsInHeap)
                    heaps.Add(valueChips.Skip(i).Take(maxChipsInHeap).ToList());
            }
            return heaps;
        }
    }
}
