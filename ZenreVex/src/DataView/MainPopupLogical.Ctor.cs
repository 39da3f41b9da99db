using System.Windows;
using System.Windows.Threading;
using Common;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    public partial class MainPopupLogical
    {
        /// <summary>
        /// The player's main popup through the profile's popup; while it is open it is brought up
        /// to date with each hand of the player that the auto import stores.
        /// </summary>
        public MainPopupLogical(StatisticsViewData data, StatisticsViewContext context, PopupProfile popupProfile)
            : base(popupProfile.Popup, data, context)
        {
            Data = data;
            Context = context;
            // After the stat pages, a tab with the player's win graphs of this kind of game.
            if (data.Psd?.ReportData != null)
                AddLogicalChild(new GraphsTabItemLogical(data.Psd, data.GameTypeOption?.GameType.IsTourney == true));
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnHandAutoImported);
        }

        private void OnHandAutoImported(Hand hand)
        {
            DispatcherHelper.Invoke(() =>
            {
                // A closed popup stops following the player's hands.
                if (RootView != null && Window.GetWindow(RootView)?.IsVisible != true)
                    Workflow.EventAggregator.GetEvent<HandAutoImported>().Unsubscribe(OnHandAutoImported);
                else
                    ProcessHand(hand);
            }, DispatcherPriority.Normal);
        }
    }
}
