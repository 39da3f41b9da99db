/*
 * Opens a window that shows the given hand-history text, optionally kept on top, without waiting
 * for it to close.
 */
using Common;

namespace ZenreVex.Replayer
{
  public class ShowHandHistoryService : IShowHandHistoryService
  {
    public void ShowHandHistory(string hh, bool topMost = false)
    {
      var window = new HandHistoryWindow {DataContext = new HandHistoryWindowViewModel(hh)}
        .TopMost(topMost)
        .SetOpenInCenterMouse();

      window.Show();
    }
  }
}
