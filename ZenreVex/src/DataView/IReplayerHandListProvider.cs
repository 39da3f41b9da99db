using System.Collections.Generic;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The hand list a hand was opened from, so the replayer can step through its neighbours.
    /// </summary>
    public interface IReplayerHandListProvider
    {
        /// <summary>
        /// All hands of the list, by id.
        /// </summary>
        List<HandIdViewProps> GetReplayerHandList(Hand hand);

        /// <summary>
        /// The hands of the list that are already loaded.
        /// </summary>
        List<HandViewProps> GetReplayerInitialHands(Hand hand);
    }
}
