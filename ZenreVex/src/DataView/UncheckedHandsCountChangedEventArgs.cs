/*
 * Event data giving a player's count of unchecked hands.
 */
using ZenreVex.Poker;
using System;

namespace ZenreVex.DataView
{
    public class UncheckedHandsCountChangedEventArgs : EventArgs
    {
        public int UncheckedHandsCount;
        public NicknameRoom Player;
    }
}
