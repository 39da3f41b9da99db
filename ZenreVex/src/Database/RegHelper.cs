using System.Collections.Generic;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Decides from a player's base statistics (PlayersBaseStatsRepository) and remembers the
    /// answer until RemoveFromCache, which the import calls when the player's stats change.
    /// </summary>
    public class RegHelper : IRegHelper
    {
        /// <summary>
        /// Fewer hands tell too little: such a player is not taken for a regular.
        /// </summary>
        public const int MinHands = 100;

        /// <summary>
        /// A regular enters the pot voluntarily in at most this percent of his hands.
        /// </summary>
        public const double MaxVpip = 30;

        private readonly Dictionary<NicknameRoom, bool> _cache = new Dictionary<NicknameRoom, bool>();

        public bool IsReg(NicknameRoom player)
        {
            lock (_cache)
            {
                if (_cache.TryGetValue(player, out var isReg))
                    return isReg;
            }

            var stats = Workflow.Get<PlayersBaseStatsRepository>().GetBaseStats(player);
            var result = stats != null && stats.Hands >= MinHands && stats.Vpip <= MaxVpip;

            lock (_cache)
                _cache[player] = result;

            return result;
        }

        public void RemoveFromCache(NicknameRoom player)
        {
            lock (_cache)
                _cache.Remove(player);
        }
    }
}
