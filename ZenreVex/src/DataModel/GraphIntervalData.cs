/*
 * Carries one graph interval's values as plain settable members: a hand count, a date, and
 * whole-number amounts, each kept both as is and in an InBB counterpart.
 */
using System;

namespace ZenreVex.DataModel
{
    public class GraphIntervalData
    {
        public int HandsCount { get; set; }
        public DateTime Date;
        public int AmountWon { get; set; }
        public int AmountWonWithoutSD { get; set; }
        public int AmountWonOnSD { get; set; }
        public int AllInEv { get; set; }
        public int AmountWonInBB { get; set; }
        public int AmountWonWithoutSDInBB { get; set; }
        public int AmountWonOnSDInBB { get; set; }
        public int AllInEvInBB { get; set; }
    }
}
