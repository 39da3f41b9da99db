/*
 * Receives replayer requests to move to the previous or next hand in the list.
 */
namespace ZenreVex.Replayer
{
    public interface IReplayerHandListNavigationObserver
    {
        void OnPreviousHand();
        void OnNextHand();
    }
}
