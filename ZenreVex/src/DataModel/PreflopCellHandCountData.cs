/*
 * Packs a preflop cell's hand tally into one serialized short, whose top bit is the flag read by
 * StoresRaiseCount while HandsCount and IncrementHandsCount use BitHelper to read and rewrite the
 * count bits.
 */
using System.Runtime.CompilerServices;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public class PreflopCellHandCountData
    {
        [ProtoMember(1)]
        public byte CellNmb;

        [ProtoMember(2)]
        public short HandsCountMask;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PreflopCellHandCountData()
        { }

        public bool StoresRaiseCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ushort)HandsCountMask >> 15 > 0; }
        }

        public int HandsCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return BitHelper.GetBits((int)HandsCountMask, 15, 0); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void IncrementHandsCount()
        {
            // Adds one to the current count and writes it back into the same bit range HandsCount
            // reads.
            HandsCountMask = (short)BitHelper.SetBits(HandsCountMask, HandsCount + 1, 15, 0);
        }
    }
}
