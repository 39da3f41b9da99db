/*
 * Holds a cumulative point on a winnings graph at a date: hand count, amounts won overall, at
 * showdown and without showdown, all-in EV, the same amounts in big blinds, and time played.
 * Subtracting two points yields a WinGraphVector for the stretch between them, and Add advances a
 * point in place by a vector or another point. The big-blind fields are carried by the minus
 * operator, Add(point) and ToVector, but not by FromWinGraphVector or Add(vector), and none of
 * these methods sets AverageTablesCount.
 */
using ProtoBuf;
using System;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Serialized with protobuf; the tags on the public fields below identify each value in stored
    /// data.
    /// </summary>
    [ProtoContract]
    public class WinGraphPoint
    {
        [ProtoMember(1)]
        public DateTime Date;

        [ProtoMember(2)]
        public int HandsCount;

        [ProtoMember(3)]
        public double AmountWon;

        [ProtoMember(4)]
        public double AmountWonAtSD;

        [ProtoMember(5)]
        public double AmountWonWithoutSD;

        [ProtoMember(6)]
        public double AllinEV;

        [ProtoMember(7)]
        public double AmountWonInBB;

        [ProtoMember(8)]
        public double AmountWonAtSDInBB;

        [ProtoMember(9)]
        public double AmountWonWithoutSDInBB;

        [ProtoMember(10)]
        public double AllinEVInBB;

        [ProtoMember(11)]
        public double AverageTablesCount;

        [ProtoMember(12)]
        public TimeSpan TimePlayed;

        /// <summary>
        /// Starts a point from a vector's totals at the given date; the big-blind fields and
        /// AverageTablesCount stay 0.
        /// </summary>
        public static WinGraphPoint FromWinGraphVector(WinGraphVector vector, DateTime date)
        {
            return new WinGraphPoint
                       {
                           Date = date,
                           HandsCount = vector.HandsCount,
                           AmountWon = vector.AmountWon,
                           AmountWonAtSD = vector.AmountWonAtSD,
                           AmountWonWithoutSD = vector.AmountWonWithoutSD,
                           AllinEV = vector.AllinEV,
                           TimePlayed = vector.TimePlayed
                       };
        }

        /// <summary>
        /// Gives the change from point2 to point1: hands of 1500 and 1000 yield 500, and Period is
        /// point1.Date minus point2.Date, negative when point1 is earlier.
        /// </summary>
        public static WinGraphVector operator -(WinGraphPoint point1, WinGraphPoint point2)
        {
            var vector = new WinGraphVector
                             {
                                 Period = point1.Date - point2.Date,
                                 HandsCount = point1.HandsCount - point2.HandsCount,
                                 AmountWon = point1.AmountWon - point2.AmountWon,
                                 AmountWonAtSD = point1.AmountWonAtSD - point2.AmountWonAtSD,
                                 AmountWonWithoutSD = point1.AmountWonWithoutSD - point2.AmountWonWithoutSD,
                                 AllinEV = point1.AllinEV - point2.AllinEV,
                                 AmountWonInBB = point1.AmountWonInBB - point2.AmountWonInBB,
                                 AmountWonAtSDInBB = point1.AmountWonAtSDInBB - point2.AmountWonAtSDInBB,
                                 AmountWonWithoutSDInBB = point1.AmountWonWithoutSDInBB - point2.AmountWonWithoutSDInBB,
                                 AllinEVInBB = point1.AllinEVInBB - point2.AllinEVInBB,
                                 TimePlayed = point1.TimePlayed - point2.TimePlayed
                             };


            return vector;
        }

        /// <summary>
        /// Mutates and returns this, so every holder of the instance sees the new totals; Date is
        /// left as it was.
        /// </summary>
        public WinGraphPoint Add(WinGraphVector vector)
        {
            HandsCount += vector.HandsCount;
            AmountWon += vector.AmountWon;
            AllinEV += vector.AllinEV;
            AmountWonAtSD += vector.AmountWonAtSD;
            AmountWonWithoutSD += vector.AmountWonWithoutSD;
            TimePlayed += vector.TimePlayed;

            return this;
        }

        /// <summary>
        /// Unlike the vector overload, this also sums the big-blind fields.
        /// </summary>
        public WinGraphPoint Add(WinGraphPoint point)
        {
            HandsCount += point.HandsCount;
            AmountWon += point.AmountWon;
            AllinEV += point.AllinEV;
            AmountWonAtSD += point.AmountWonAtSD;
            AmountWonWithoutSD += point.AmountWonWithoutSD;
            AmountWonAtSDInBB += point.AmountWonAtSDInBB;
            AllinEVInBB += point.AllinEVInBB;
            AmountWonInBB += point.AmountWonInBB;
            AmountWonWithoutSDInBB += point.AmountWonWithoutSDInBB;
            TimePlayed += point.TimePlayed;

            return this;
        }

        /// <summary>
        /// Copies the point's totals into a fresh vector; Period is not assigned here.
        /// </summary>
        public WinGraphVector ToVector()
        {
            var vector = new WinGraphVector();

            vector.AmountWon = AmountWon;
            vector.AllinEV = AllinEV;
            vector.AmountWonAtSD = AmountWonAtSD;
            vector.AmountWonWithoutSD = AmountWonWithoutSD;
            vector.AllinEVInBB = AllinEVInBB;
            vector.AmountWonInBB = AmountWonInBB;
            vector.AmountWonWithoutSDInBB = AmountWonWithoutSDInBB;
            vector.AmountWonAtSDInBB = AmountWonAtSDInBB;
            vector.TimePlayed = TimePlayed;
            vector.HandsCount = HandsCount;

            return vector;
        }
    }
}
