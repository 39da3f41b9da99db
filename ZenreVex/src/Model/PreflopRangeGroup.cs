/*
 * Stores a named, protobuf-serializable table of flags indexed by hand number and reports whether
 * a given hand number is flagged.
 */
using System;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace ZenreVex.Model
{
    [ProtoContract]
    public class PreflopRangeGroup
    {
        /// <summary>
        /// Tags 1 and 3 identify these fields in serialized data.
        /// </summary>
        [ProtoMember(1)]
        public bool[] PreflopRange;
        
        [ProtoMember(3)]
        public string Name;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PreflopRangeGroup() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HitsHand(int handNumber)
        {
            // With no range array, no hand hits, rather than failing.
            if (PreflopRange == null) { return false; }
            // Only the upper bound is checked; for example, hand 169 against a 169-entry array
            // throws here.
            if (PreflopRange.Length <= handNumber)
            {
                throw new InvalidOperationException(
                                $"HandNumber {handNumber} out of PreflopRange array with length {PreflopRange.Length}");
            }

            return PreflopRange[handNumber];
        }
    }
}
