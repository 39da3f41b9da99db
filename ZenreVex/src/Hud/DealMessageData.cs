/*
 * Describes one deal event on a table: the street reached and the board cards it added, tagged
 * with the game number, the table window handle and the raw message text, and passed on as
 * IDynamicMessageData. Its only behaviour is ToString, which formats these fields for logging.
 */
using System.Runtime.CompilerServices;
using ZenreVex.Poker;
using System.Collections.Generic;
using Common;

namespace ZenreVex.Hud
{
    public class DealMessageData : IDynamicMessageData
    {
        private DynamicMessageTypes type;

        public DynamicMessageTypes Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return type; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { type = value; }
        }

        private long gameNumber;

        public long GameNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return gameNumber; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { gameNumber = value; }
        }

        private System.IntPtr tableHwnd;

        public System.IntPtr TableHwnd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return tableHwnd; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { tableHwnd = value; }
        }

        private string originalMessage;

        public string OriginalMessage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return originalMessage; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { originalMessage = value; }
        }

        public Streets Street;

        /// <summary>
        /// May be null; ToString then prints nothing after the colon, because the null-conditional
        /// yields null and string.Format writes a null argument as empty.
        /// </summary>
        public List<Card> NewBoardCards;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return string.Format("Deal, {0}, {1}, {2}:{3}", GameNumber, TableHwnd, Street,
                NewBoardCards?.AggregateToStr(x=>x.ToString()));
        }
    }
}
