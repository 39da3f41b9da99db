/*
 * Helpers for the Positions flag enum: named masks of seats, text parsing and abbreviation,
 * distance from the button, stepping between seats, an in-position test, mask tests and two text
 * forms for sets of positions. Most seat arithmetic treats a single position as one bit.
 * GetNextPosition shifts that bit left, GetPositionIndex takes its base-2 log, and
 * GetPositionShifted moves the index and wraps it inside the player count. The in-position test
 * and the range formatting both depend on the numeric order of the enum's bits.
 */
using System;
using Common;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Poker
{
    public static class PositionExtensions
    {
        public const Positions AllPositions = Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;

        public const Positions EarlyPositions = Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2;

        public const Positions Blinds = Positions.SB | Positions.BB;

        public const Positions BtnCo = Positions.CO | Positions.BTN;

        public const Positions AllExceptBB = Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB;

        /// <summary>
        /// Matching is case-insensitive because the input is upper-cased first, so "btn" maps to
        /// BTN; any other text throws ArgumentException.
        /// </summary>
        public static Positions ToPosition(this string str)
        {
            String str2 = str.ToUpper();
            switch (str2)
            {
                case "UTG":
                    return Positions.UTG;
                case "UTG1":
                    return Positions.UTG1;
                case "UTG2":
                    return Positions.UTG2;
                case "MP":
                    return Positions.MP;
                case "MP1":
                    return Positions.MP1;
                case "MP2":
                    return Positions.MP2;
                case "CO":
                    return Positions.CO;
                case "BTN":
                    return Positions.BTN;
                case "SB":
                    return Positions.SB;
                case "BB":
                    return Positions.BB;
            }

            throw new ArgumentException("ToPosition: " + str);
        }

        /// <summary>
        /// Counts seats back from the button: BTN is 0, CO 1, MP2 2 and so on up to UTG at 7, with
        /// BB at 8 and SB at 9. Unknown, or any combined mask, throws NotImplementedException.
        /// </summary>
        public static int DistanceToBtn(this Positions pos)
        {
            switch (pos)
            {
                case Positions.BB:
                    return 8;
                case Positions.SB:
                    return 9;
                case Positions.UTG2:
                    return 5;
                case Positions.MP:
                    return 4;
                case Positions.MP1:
                    return 3;
                case Positions.MP2:
                    return 2;
                case Positions.CO:
                    return 1;
                case Positions.BTN:
                    return 0;
                case Positions.UTG:
                    return 7;
                case Positions.UTG1:
                    return 6;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns null for any value that is not a single listed position, such as Unknown or a
        /// combined mask.
        /// </summary>
        public static string ToPosAbbr(this Positions pos)
        {
            switch (pos)
            {
                case Positions.BB:
                    return "BB";
                case Positions.SB:
                    return "SB";
                case Positions.UTG:
                    return "UTG";
                case Positions.UTG1:
                    return "UTG1";
                case Positions.UTG2:
                    return "UTG2";
                case Positions.MP:
                    return "MP";
                case Positions.MP1:
                    return "MP1";
                case Positions.MP2:
                    return "MP2";
                case Positions.CO:
                    return "CO";
                case Positions.BTN:
                    return "BTN";
            }

            return null;
        }

        public static Positions GetNextPosition(this Positions pos, int tableSize)
        {
            // Moving to the next seat shifts the single bit left by one.
            int position = (int) pos << 1;
            // The shift binds looser than the subtraction, so the limit is 1 << (tableSize - 1);
            // with tableSize 6 the limit is 32, and a shifted value of 64 wraps round to BB.
            if (position > (1 << tableSize - 1))
            {
                return Positions.BB;
            }

            return (Positions) position;
        }

        public static bool IsInPosition(this Positions pos, Positions herosPos, int activePlayersCount)
        {
            // Heads-up, only the SB is counted as in position, whatever the other arguments are.
            if (activePlayersCount == 2)
            {
                return pos == Positions.SB;
            }

            if (pos == Positions.Unknown)
            {
                return false;
            }

            if (herosPos == Positions.Unknown)
            {
                return false;
            }

            if (pos == Positions.BB && herosPos == Positions.SB)
            {
                return true;
            }

            // These checks rely on the enum's numeric order: nothing valued below BTN is ever in
            // position, except BB against an SB hero, which is handled above.
            if (pos < Positions.BTN)
            {
                return false;
            }

            if (pos < herosPos || herosPos <= Positions.SB)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when the two masks share at least one position; Unknown on either side always gives
        /// false.
        /// </summary>
        public static bool Intersect(this Positions pos1, Positions pos2)
        {
            if (pos1 == Positions.Unknown || pos2 == Positions.Unknown)
            {
                return false;
            }

            return (pos1 & pos2) > 0;
        }

        /// <summary>
        /// True when every position in pos2 is already in pos1. For example, Overlaps(Blinds, SB)
        /// is true, but Overlaps(SB, Blinds) is false.
        /// </summary>
        public static bool Overlaps(this Positions pos1, Positions pos2)
        {
            return (pos1 | pos2) == pos1;
        }

        public static string GetDescription(this Positions pos)
        {
            string str = null;

            Positions realPositionsMask = Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1;
            // When all of UTG through MP1 are present, they are written as the single range
            // "UTG-MP1" and cleared from pos, so the loop below does not list them again.
            if ((pos & realPositionsMask) == realPositionsMask)
            {
                str = "UTG-MP1,";
                pos ^= realPositionsMask;
            }

            // The loop walks bits 9 down to 0, highest first, adding each abbreviation with a
            // trailing comma; CutLastChar then removes the final comma.
            for (int i = 9; i >= 0; i--)
            {
                if (((int) pos & (1 << i)) > 0)
                {
                    str = str + ToPosAbbr((Positions) (1 << i)) + ",";
                }
            }

            return str.CutLastChar();
        }

        public static string ToStringRepresentation(this Positions positions)
        {
            // Flags are sorted by descending value, so the walk below sees each position before
            // the next lower bit.
            List<Positions> posList = ZenreVex.Common.EnumHelper.GetFlags(positions).ToList();
            posList.SortBy(x => -(int)x);
            if (posList.Count == 1)
            {
                return positions.ToString();
            }

            if (posList.Count == 0)
            {
                return null;
            }

            Positions last = posList.Last(), cur = posList.First(), prev = cur;
            String ret = null;
            // The loop merges runs of adjacent bits, where each value is half the previous one.
            // With values 8, 4 and 2, both 4 and 2 extend the run, and the last step emits Str(8,
            // 2) as a dash range. With 8 and 2, the gap ends the run, giving "8name,2name".
            foreach (var p in posList.NotEqual(cur))
            {
                // A step of exactly half extends the current run, unless this is the last flag,
                // which must be flushed below.
                if ((int) prev/(int)p == 2 && p != last)
                {
                    prev = p;
                    continue;
                }

                if (p != last)
                {
                    ret += (ret != null ? "," : "") + Str(cur, prev);
                    cur = p;
                    prev = p;
                    continue;
                }

                ret += (ret != null ? "," : "");

                if ((int)prev / (int)p == 2)
                {
                    ret += Str(cur, p);
                }
                else
                {
                    ret += Str(cur, prev) + "," + p;
                }
            }

            return ret;
        }

        /// <summary>
        /// Formats a run: a single position gives its name, two adjacent bits give "A,B", and
        /// anything longer gives "A-B".
        /// </summary>
        static string Str(Positions a, Positions b)
        {
            return a != b ? $"{a}{((int) a/(int)b == 2 ? "," : "-")}{b}" : a.ToString();
        }

        /// <summary>
        /// The index is moved down by delta and wrapped once into 0 to playersCount - 1. For
        /// example, index 1, delta 3 and 6 players gives -2 + 6, which is 4, and the result is 1
        /// &lt;&lt; 4.
        /// </summary>
        public static Positions GetPositionShifted(this Positions pos, int delta, int playersCount)
        {
            int i = GetPositionIndex(pos) - delta;
            if (i < 0)
            {
                i += playersCount;
            }
            else
            {
                if (i > playersCount - 1)
                {
                    i -= playersCount;
                }
            }

            return (Positions) (1 << i);
        }

        /// <summary>
        /// For a single-bit value this is that bit's index, so 16 gives 4; casting to int truncates
        /// the logarithm.
        /// </summary>
        public static int GetPositionIndex(this Positions pos)
        {
            return (int) Math.Log((int) pos, 2);
        }
    }
}
