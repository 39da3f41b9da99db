using System;
using System.Windows;
using System.Windows.Threading;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Calls a view back when the player's statistics of a filter change (new hands imported), so
    /// it can take the new hands in. The view is called on the UI thread, as it changes what is
    /// drawn; the subscription ends once the view is out of the visual tree.
    /// </summary>
    public static class FilterStatChangedSubscription
    {
        public static void Subscribe(FrameworkElementLogical view, NicknameRoom player, int filterId, Action onChanged)
        {
            PsdChanged psdChanged = Workflow.EventAggregator?.GetEvent<PsdChanged>();
            if (psdChanged == null || filterId == 0)
                return;

            Action<PsdChangedEventArgs> handler = null;
            handler = e =>
            {
                if (view.IsRemovedFromVisualTree)
                {
                    psdChanged.Unsubscribe(handler);
                    return;
                }

                if (!Equals(e.Player, player) || e.ChangedFiltersIds == null || !e.ChangedFiltersIds.Contains(filterId))
                    return;

                Dispatcher dispatcher = Application.Current?.Dispatcher;
                if (dispatcher == null || dispatcher.CheckAccess())
                    onChanged();
                else
                    dispatcher.BeginInvoke(onChanged);
            };
            psdChanged.Subscribe(handler);
        }
    }
}
