using System.Collections.Generic;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Tells hands met before: stored in the database already, or seen earlier by this checker.
    /// </summary>
    public class CheckDuplicates
    {
        private readonly HashSet<(Rooms Room, long GameNumber)> _seen = new HashSet<(Rooms Room, long GameNumber)>();

        /// <summary>
        /// True for a hand already stored or already checked; otherwise the hand is remembered, so
        /// a second check of it gives true.
        /// </summary>
        public bool IsDuplicate(long gameNumber, Rooms room)
        {
            lock (_seen)
            {
                if (!_seen.Add((room, gameNumber)))
                    return true;
            }

            return Workflow.Get<GamenumbersDatabaseProvider>().Contains(gameNumber, room);
        }
    }
}
