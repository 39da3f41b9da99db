/*
 * Tells the replayer whether a next or previous hand exists in the list.
 */
namespace ZenreVex.Replayer
{
    public interface IReplayerHandListNavigationStateProvider
    {
        bool IsNextHandAvailable { get; }
        bool IsPreviousHandAvailable { get; }
    }
}
