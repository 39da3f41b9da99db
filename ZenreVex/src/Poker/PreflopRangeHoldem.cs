using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace ZenreVex.Poker.Entities
{
    /// <summary>
    /// A set of hold'em starting hands: one flag per cell of the preflop grid (see
    /// PreflopRangeCellHoldem for the numbering).
    /// </summary>
    [ProtoContract]
    public class PreflopRangeHoldem : IEquatable<PreflopRangeHoldem>
    {
        private const int CellsCount = 169;

        [ProtoMember(1, OverwriteList = true)]
        public bool[] Range;

        /// <summary>
        /// An empty range.
        /// </summary>
        public PreflopRangeHoldem()
        {
            Range = new bool[CellsCount];
        }

        /// <param name="range">One flag per cell, 169 of them.</param>
        public PreflopRangeHoldem(IEnumerable<bool> range)
        {
            Range = range.ToArray();
            if (Range.Length != CellsCount)
                throw new ArgumentException($"A preflop range has {CellsCount} cells, got {Range.Length}");
        }

        public bool IsEmpty => !Range.Any(x => x);

        /// <summary>
        /// Adds the hand of the grid cell handNumber to the range.
        /// </summary>
        public void AddHandNumber(int handNumber)
        {
            Range[handNumber] = true;
        }

        /// <summary>
        /// The hands in the range in grid order, e.g. "AA,AKs,KK"; empty for an empty range.
        /// </summary>
        public string ToRangeString()
        {
            return string.Join(",", Enumerable.Range(0, Range.Length).Where(i => Range[i]).Select(i => new PreflopRangeCellHoldem(i).ToString()));
        }

        public bool Equals(PreflopRangeHoldem other)
        {
            return other != null && Range.SequenceEqual(other.Range);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PreflopRangeHoldem);
        }

        public override int GetHashCode()
        {
            return Enumerable.Range(0, Range.Length).Where(i => Range[i]).Aggregate(17, (hash, i) => hash * 31 + i);
        }
    }
}
