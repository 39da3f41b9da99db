/*
 * Buckets a raw count of players seeing the flop into a PlayersCountOnFlop category.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Poker
{
    public static class PlayersCountOnFlopHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PlayersCountOnFlop ToPlayersCountOnFlop(int playersCount)
        {
            switch (playersCount)
            {
                case 0:
                    return PlayersCountOnFlop.None;
                // A single player is grouped with two.
                case 1:
                case 2: return PlayersCountOnFlop.Two;
                case 3: return PlayersCountOnFlop.Three;
                // Counts of four and above collapse into FourOrMore, so only negative counts reach
                // the throw.
                default:
                    if (playersCount >= 4)
                        return PlayersCountOnFlop.FourOrMore;
                    throw new InvalidOperationException($"playersCount on street can't be {playersCount}");
            }
        }
    }
}
