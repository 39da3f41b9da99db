/*
 * Shows a hand history string, optionally top-most; topMost defaults to false.
 */
namespace ZenreVex.Replayer
{
    public interface IShowHandHistoryService
    {
        void ShowHandHistory(string hh, bool topMost = false);
    }
}
