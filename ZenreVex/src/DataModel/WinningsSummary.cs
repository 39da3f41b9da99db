/*
 * Keeps a player's tournament money results for protobuf serialization and merges other summaries
 * into them.
 */
using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A player's money results.
    /// </summary>
    [ProtoContract]
    public class WinningsSummary
    {
        [ProtoMember(1)]
        public TournamentsWinData TournamentsWinData = new TournamentsWinData();

        /// <summary>
        /// Merges in place and returns this, so merges chain; a summary without tournament data
        /// adds nothing.
        /// </summary>
        public WinningsSummary AddData(WinningsSummary summary)
        {
            if (summary.TournamentsWinData != null)
            {
                TournamentsWinData.Add(summary.TournamentsWinData);
            }

            return this;
        }
    }
}
