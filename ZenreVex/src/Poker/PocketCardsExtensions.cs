/*
 * Holds an empty constructor that is never inlined and two internal helpers returning fixed
 * boolean results.
 */
using System.Runtime.CompilerServices;

namespace ZenreVex.Poker
{
    public class PocketCardsExtensions
    {
        /// <summary>
        /// NoInlining keeps this empty constructor a real call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PocketCardsExtensions()
        {
        }

        internal static bool AlwaysTrue()
        {
            return true;
        }

        internal static bool AlwaysFalse()
        {
            return false;
        }
    }
}
