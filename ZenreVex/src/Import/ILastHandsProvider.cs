using System.Collections.Generic;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    /// <summary>
    /// A player's last stored hands, latest first.
    /// </summary>
    public interface ILastHandsProvider
    {
        IEnumerable<Hand> GetLastHands(NicknameRoom player, int maxLastHands);

        /// <summary>
        /// Only the hands where his cards were shown.
        /// </summary>
        IEnumerable<Hand> GetLastHandsKnownCards(NicknameRoom player, int maxLastHands);
    }
}
