/*
 * Holds the hand lists a replayer view shows, filled from a provider for the current hand, or left
 * unset by the parameterless constructor.
 */
using System.Collections.Generic;
using ZenreVex.DataView;
using ZenreVex.DataView.Controls;

namespace ZenreVex.Replayer
{
    public class ReplayerViewContext
    {
        public List<HandIdViewProps> Hands;
        public List<HandViewProps> LoadedHands;
        public bool IsEditorsPreview;

        public ReplayerViewContext()
        {
        }

        public ReplayerViewContext(IReplayerHandListProvider provider, HandViewProps currentHand)
        {
            // A null provider leaves both lists null and skips reading currentHand.Hand.
            Hands = provider?.GetReplayerHandList(currentHand.Hand);
            LoadedHands = provider?.GetReplayerInitialHands(currentHand.Hand);
        }
    }
}
