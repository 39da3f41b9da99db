/*
 * Exposes the current and last street and whether stepping either way is possible. StateUpdated
 * carries no arguments, so a listener must read these properties to learn the new state.
 */
using ZenreVex.Poker;
using System;

namespace ZenreVex.Replayer
{
    public interface IReplayerHandNavigationStateProvider
    {
        Streets CurrentStreet { get; }
        bool IsNextActionAvailable { get; }
        bool IsPreviousActionAvailable { get; }
        Streets LastStreet { get; }

        event Action StateUpdated;
    }
}
