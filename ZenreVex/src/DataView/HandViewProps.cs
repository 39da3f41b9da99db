using System.Collections.Generic;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A loaded hand as a hand list shows it: the player in focus, the filter group it hit, the
    /// note groups offered on it, and the list the replayer steps through.
    /// </summary>
    public class HandViewProps
    {
        public Hand Hand { get; set; }

        public string PlayerInFocus { get; set; }

        public FilterGroup Group { get; set; }

        public List<NoteGroup> NoteGroups { get; set; }

        public IReplayerHandListProvider ReplayerHandListProvider { get; set; }

        /// <summary>
        /// The view shows when the hand was played.
        /// </summary>
        public bool DisplayDatePlayed { get; set; }

        public static HandViewPropsBuilder Create(Hand hand)
        {
            return new HandViewPropsBuilder(hand);
        }

        public HandViewProps WithReplayerHandListProvider(IReplayerHandListProvider provider)
        {
            ReplayerHandListProvider = provider;
            return this;
        }
    }
}
