using System;
using ProtoBuf;

namespace ZenreVex.Common
{
    /// <summary>
    /// A closed number range [Left, Right]; an open end is an infinity, so "0 and more" is
    /// [0, +inf]. Saved inside the entities, so the member numbers must stay fixed.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class Range : IEquatable<Range>
    {
        /// <summary>
        /// The one shared [0, +inf] instance, for reading only; ZeroToInf and ZeroToInfRange give a
        /// new instance that may be changed.
        /// </summary>
        public static readonly Range ZeroToInfInstance = new Range(0, double.PositiveInfinity);

        [ProtoMember(1)]
        public double Left { get; set; }

        [ProtoMember(2)]
        public double Right { get; set; }

        public Range()
        {
        }

        public Range(double left, double right)
        {
            Left = left;
            Right = right;
        }

        public static Range ZeroToInf => new Range(0, double.PositiveInfinity);

        public static Range ZeroToInfRange => new Range(0, double.PositiveInfinity);

        public static Range ZeroTo100 => new Range(0, 100);

        public bool IsZeroToInf => Left == 0 && double.IsPositiveInfinity(Right);

        public bool IsInfToInf => double.IsNegativeInfinity(Left) && double.IsPositiveInfinity(Right);

        public bool IsFrom0To100 => Left == 0 && Right == 100;

        public bool IsFrom2To10 => Left == 2 && Right == 10;

        public bool Contains(double value)
        {
            return Contains(value, 0);
        }

        /// <summary>
        /// Both ends count, each widened by the tolerance.
        /// </summary>
        public bool Contains(double value, double tolerance)
        {
            return Left - tolerance <= value && value <= Right + tolerance;
        }

        /// <summary>
        /// True when this range covers the other one whole (within the tolerance), that is when
        /// this range's limits leave room for every value of the other. One-way: [1,2] doesn't
        /// cover [0,+inf], while [0,+inf] covers [1,2].
        /// </summary>
        public bool Overlaps(Range other, double tolerance = 0)
        {
            return Left - tolerance <= other.Left && other.Right <= Right + tolerance;
        }

        /// <summary>
        /// True when the two ranges share at least one value (within the tolerance).
        /// </summary>
        public bool Intersect(Range other, double tolerance)
        {
            return Left - tolerance <= other.Right && other.Left <= Right + tolerance;
        }

        /// <summary>
        /// A new range with both ends divided, e.g. an amount range turned into big blinds.
        /// </summary>
        public Range Divide(double divisor)
        {
            return new Range(Left / divisor, Right / divisor);
        }

        public Range Clone()
        {
            return new Range(Left, Right);
        }

        /// <summary>
        /// Ends rounded to the digits, an open right end as "+": "10-20.5", "100+".
        /// </summary>
        public string ToStringRounded(int digits = 2)
        {
            string left = Math.Round(Left, digits).ToString();
            return double.IsPositiveInfinity(Right) ? left + "+" : left + "-" + Math.Round(Right, digits);
        }

        /// <summary>
        /// The range under its name, e.g. "Opportunities: 10+".
        /// </summary>
        public string GetDescription(string name, int digits = 2)
        {
            return $"{name}: {ToStringRounded(digits)}";
        }

        public bool Equals(Range other)
        {
            return other != null && Left.Equals(other.Left) && Right.Equals(other.Right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Range);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Left, Right);
        }
    }
}
