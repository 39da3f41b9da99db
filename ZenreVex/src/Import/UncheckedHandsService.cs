using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    /// <summary>
    /// Keeps, for each player, the id of his latest hand with known cards when his hands list was
    /// last opened; later hands are unchecked. Before the list is first opened all are.
    /// </summary>
    public class UncheckedHandsService : IUncheckedHandsService
    {
        private readonly Dictionary<NicknameRoom, int> lastCheckedHandIds = new Dictionary<NicknameRoom, int>();

        public void SetAllHandsChecked(NicknameRoom player)
        {
            int? lastHandId = Workflow.Get<ILastHandsProvider>().GetLastHandsKnownCards(player, 1).FirstOrDefault()?.IdInDatabase;
            lock (lastCheckedHandIds)
                lastCheckedHandIds[player] = lastHandId ?? 0;
        }

        public int GetUncheckedHandsCount(NicknameRoom player, int maxLastHands)
        {
            int lastCheckedHandId;
            lock (lastCheckedHandIds)
                lastCheckedHandIds.TryGetValue(player, out lastCheckedHandId);

            return Workflow.Get<ILastHandsProvider>().GetLastHandsKnownCards(player, maxLastHands).Count(x => x.IdInDatabase > lastCheckedHandId);
        }
    }
}
