/*
 * Holds the preflop-range data classes and the tournament-type key used by the statistics views.
 * Per-cell hand counts feed a range summary that derives emptiness and an average weighted count
 * once, at construction. PreflopRangeGroupData adds each hand to its intersection range and its id
 * list together. TournamentType is copied out of a TournamentInfo with the rake taken off the
 * buy-in. It then gives a display string and a fixed sort order over its fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Properties;
using ZenreVex.Poker;
using ZenreVex.Poker.Entities;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;

namespace ZenreVex.DataModel
{
    public class PreflopCellHandsCountInfo
    {
        /// <summary>
        /// A cell counts as having hands only when HandsCount is strictly positive; zero or
        /// negative counts are treated as empty.
        /// </summary>
        public bool HasHands => HandsCount > 0;

        public int HandsCount;
        public PreflopRangeCellHoldem Cell;
        private readonly double weightedHandsCount;
        public double WeightedHandsCount => weightedHandsCount;

        public override string ToString()
        {
            return $"{Cell}: {HandsCount}";
        }
    }

    public class PreflopRangeHandsCountInfo
    {
        
        public List<PreflopCellHandsCountInfo> Cells;
        private readonly bool isEmpty;
        private readonly double averageWeightedCellCount;

        /// <summary>
        /// Both summary values are computed once here, so later changes to the cells list or its
        /// items are not reflected in them.
        /// </summary>
        public PreflopRangeHandsCountInfo(List<PreflopCellHandsCountInfo> cells)
        {
            Cells = cells;
            // The sum covers only cells with hands but is divided by the count of all cells, so
            // empty cells pull the average down: two cells weighted 4 and 0 give 4 / 2 = 2. An
            // empty list gives 0.0 / 0, which is NaN.
            averageWeightedCellCount = cells.Where(x => x.HasHands).Sum(x => x.WeightedHandsCount) / cells.Count;
            // An empty list also counts as empty, because All is true when there are no items.
            isEmpty = cells.All(x => !x.HasHands);
        }

        public bool IsEmpty => isEmpty;
        public double AverageWeightedCellCount => averageWeightedCellCount;
    }

    public class ActionProfitData
    {
        public double ActionProfit;
        public double Dispersion;
        public List<double> ProfitByHands;
    }

    public partial class PreflopRangeGroupData
    {
        public PreflopRangeGroup Group;
        public PreflopRangeHoldem IntersectionRange;

        private List<int> handIds = new List<int>();
        /// <summary>
        /// The setter replaces the list outright, so later AddPreflopHand calls write into whatever
        /// list was assigned.
        /// </summary>
        public List<int> HandIds { get => handIds; set => handIds = value; }
        /// <summary>
        /// Counts every id added, including duplicates, not distinct preflop hands.
        /// </summary>
        public int HandsCount => handIds.Count;

        /// <summary>
        /// IntersectionRange must already be assigned; the hand number goes into the range and the
        /// id into HandIds, keeping the two in step.
        /// </summary>
        public void AddPreflopHand(int handNumber, int handId)
        {
            IntersectionRange.AddHandNumber(handNumber);
            HandIds.Add(handId);
        }

        /// <summary>
        /// The range gains one hand number while HandIds gains every id in the list, so HandsCount
        /// can grow by more than one per call.
        /// </summary>
        public void AddPreflopHand(int preflopHandNumber, List<int> handIds)
        {
            IntersectionRange.AddHandNumber(preflopHandNumber);
            HandIds.AddRange(handIds);
        }
    }

    public struct TournamentType : IComparable<TournamentType>, IHasCurrency
    {
        public Rooms Room;
        public bool IsMTT;
        public int TableSize;
        public double? BuyIn;
        public double? Rake;
        private Currencies currency;
        public Currencies Currency { get => currency; set => currency = value; }

        public bool HasBounty;
        public bool IsDoubleOrNothing; //Fifty50 or SNG Double
        public bool IsOmaha;
        public bool IsLimit;
        /// <summary>
        /// Derived rather than stored, so it always follows Room and TableSize.
        /// </summary>
        public bool IsSpinNGo => Room == Rooms.PartyPoker && TableSize == 3;
        //Arbitrary tournament name.
        public string UniqueTournamentName;

        public static TournamentType FromTournamentInfo(TournamentInfo info)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            TournamentType type = new TournamentType();
            type.Room = info.Room;
            type.IsMTT = info.IsMtt ?? false;
            // The stored buy-in excludes the rake and is set only when both are known: a buy-in of
            // 11 with rake 1 becomes 10. A known buy-in with unknown rake is stored as null.
            type.BuyIn = info.BuyIn.HasValue && info.Rake.HasValue ? (info.BuyIn.GetValueOrDefault() - info.Rake.GetValueOrDefault()) : (double?)null;
            type.Rake = info.Rake.HasValue ? (double?)info.Rake.GetValueOrDefault() : (double?)null;
            type.Currency = info.Currency;
            type.TableSize = info.TableSize;
            type.UniqueTournamentName = info.UniqueTournamentName;
            type.IsDoubleOrNothing = info.IsDoubleOrNothing;
            type.HasBounty = info.HasBounty;
            type.IsLimit = info.IsLimit;
            type.IsOmaha = info.IsOmaha;
            return type;
        }

        public override string ToString()
        {
            string str;

            // A null buy-in shows a localized placeholder in place of the amounts.
            if (BuyIn == null)
            {
                str = Properties.Poker.UnknownBuyin;
            }
            else if (Currency == Currencies.Points)
            {
                // For points the abbreviation follows the amount and the rake is never shown.
                str = BuyIn.Value.Rounded(2) + Currency.ToAbbreviation();
            }
            else
            {
                str = Currency.ToAbbreviation() + BuyIn.Value.Rounded(2);
                if (Rake != null && Rake > 0)
                {
                    str += "+" + Currency.ToAbbreviation() + Rake.Value.Rounded(2);
                }
            }
            // A unique name replaces the MTT/STT label and, further down, also suppresses the
            // Fifty50/SNGDouble and Knockout suffixes.
            if (!string.IsNullOrWhiteSpace(UniqueTournamentName))
            {
                str = str + " " + UniqueTournamentName;
            }
            else
            {
                str = str + " " + (IsMTT ? "MTT" : "STT");
            }

            if (IsOmaha)
                str += " Omaha";

            if (IsLimit)
                str += " LIM";

            if (IsDoubleOrNothing && string.IsNullOrWhiteSpace(UniqueTournamentName))
                str += Room == Rooms.PokerStars ? " Fifty50" : " SNGDouble";

            if (HasBounty && string.IsNullOrWhiteSpace(UniqueTournamentName))
                str += " Knockout";

            // Example: buy-in 10, rake 1, no name, not MTT, table size 6 gives the abbreviation
            // and 10, then "+", the abbreviation and 1, then " STT, 6max".
            if (TableSize == 2)
                str += ", HU";
            else
                str += $", {TableSize}max";

            return str;
        }

        /// <summary>
        /// Fields are compared in a fixed priority, with false before true for the flags. A null
        /// buy-in or rake sorts before any value. A non-null value compared with null sorts after
        /// it, because Double.CompareTo with a null object returns a positive number.
        /// </summary>
        public int CompareTo(TournamentType other)
        {
            if (IsOmaha != other.IsOmaha)
                return IsOmaha.CompareTo(other.IsOmaha);

            if (IsLimit != other.IsLimit)
                return IsLimit.CompareTo(other.IsLimit);

            if (IsMTT != other.IsMTT)
                return IsMTT.CompareTo(other.IsMTT);

            if (IsDoubleOrNothing != other.IsDoubleOrNothing)
                return IsDoubleOrNothing.CompareTo(other.IsDoubleOrNothing);

            if (IsSpinNGo != other.IsSpinNGo)
                return IsSpinNGo.CompareTo(other.IsSpinNGo);

            if (HasBounty != other.HasBounty)
                return HasBounty.CompareTo(other.HasBounty);

            if (TableSize != other.TableSize)
                return TableSize.CompareTo(other.TableSize);

            if (other.BuyIn != BuyIn)
            {
                if (BuyIn == null)
                    return -1;

                return BuyIn.Value.CompareTo(other.BuyIn);
            }

            if (other.Rake != Rake)
            {
                if (Rake == null)
                    return -1;

                return Rake.Value.CompareTo(other.Rake);
            }
            if (Currency != other.Currency)
                return Currency.CompareTo(other.Currency);

            if (Room != other.Room)
                return Room.CompareTo(other.Room);

            // When all compared fields match, the default struct hash codes give an arbitrary but
            // fixed order.
            int hash = GetHashCode();

            return hash.CompareTo(other.GetHashCode());
        }
    }

}
