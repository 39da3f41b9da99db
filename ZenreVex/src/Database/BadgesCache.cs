using System.Collections.Generic;
using Common;
using Common.Mediator;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// The badges each player holds now, per game type, as told by the badge events; a cell made
    /// after a badge was given reads its state here.
    /// </summary>
    public class BadgesCache
    {
        private readonly HashSet<(NicknameRoom Player, int BadgeId, GameType GameType)> active =
            new HashSet<(NicknameRoom, int, GameType)>();

        public BadgesCache()
        {
            Workflow.EventAggregator.GetEvent<PlayersBadgeActivated>().Subscribe(e => Set(e, true));
            Workflow.EventAggregator.GetEvent<PlayersBadgeDeactivated>().Subscribe(e => Set(e, false));
        }

        public bool IsActive(NicknameRoom player, int badgeId, GameType gameType)
        {
            lock (active)
                return active.Contains((player, badgeId, gameType));
        }

        private void Set(PlayersBadgeEventArgs e, bool isActive)
        {
            var key = (e.Player, e.BadgeId, e.GameTypeOption?.GameType);
            lock (active)
            {
                if (isActive)
                    active.Add(key);
                else
                    active.Remove(key);
            }
        }
    }
}
