using ProtoBuf;

namespace ConvertFrom2_0Lib.Old
{
    /// <summary>
    /// A 2.0 range; a Right of -1 or double.MaxValue meant "no upper bound".
    /// </summary>
    [ProtoContract]
    public class Range
    {
        [ProtoMember(1)]
        public double Left;

        [ProtoMember(2)]
        public double Right;

        private Range()
        {
        }

        public Range(double left, double right)
        {
            Left = left;
            Right = right;
        }
    }
}
