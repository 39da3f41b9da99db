using System;
using System.Collections.Generic;

namespace ZenreVex.Import
{
    /// <summary>
    /// The hand histories stored in another tracker's database.
    /// </summary>
    public interface ISideTrackerDbService
    {
        /// <summary>
        /// The tracker's name, for telemetry.
        /// </summary>
        string TrackerName { get; }

        /// <summary>
        /// The texts of the hands played from the date on (DateTime.MinValue for all), in the order
        /// they were stored.
        /// </summary>
        IEnumerable<string> GetAllHands(DateTime minDatePlayed);

        /// <summary>
        /// The texts of the hands stored since the last call; the first call only marks where the
        /// database stands.
        /// </summary>
        IEnumerable<string> GetNewHands();
    }
}
