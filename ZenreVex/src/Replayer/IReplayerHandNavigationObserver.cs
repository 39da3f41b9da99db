/*
 * Receives replayer steps within a hand: forward, back, jump to a street, reset and skip to the
 * end.
 */
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    public interface IReplayerHandNavigationObserver
    {
        void OnNextAction();
        void OnPreviousAction();
        void OnSwitchStreet(Streets street);
        void OnReset();
        void OnSkipToEnd();
    }
}
