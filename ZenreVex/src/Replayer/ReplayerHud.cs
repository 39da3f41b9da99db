using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using ZenreVex.Common;
using ZenreVex.Hud;
using ZenreVex.Hud.Остальное;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// The HUD over the replayer's table: shown for every hand the replayer loads, with the given
    /// profile when one is given (the editor's preview) or else the game type's own, and closed with
    /// the window.
    /// </summary>
    public class ReplayerHud
    {
        private readonly IntPtr _windowHwnd;
        private readonly HudProfile _hudProfile;
        private TableHudManager _tableHudManager;

        public ReplayerHud(Window window, ReplayerViewModel viewModel, HudProfile hudProfile)
        {
            _windowHwnd = new WindowInteropHelper(window).Handle;
            _hudProfile = hudProfile;
            viewModel.CurrentHandChanged += ShowHand;
            window.Closed += (s, e) =>
            {
                viewModel.CurrentHandChanged -= ShowHand;
                _tableHudManager?.Dispose();
                // Its HUD leaves the events, as a closed table's does.
                if (_tableHudManager != null)
                    HudViewLogical.OnTableClosed(_tableHudManager);
            };
            ShowHand(viewModel);
        }

        private void ShowHand(ReplayerViewModel viewModel)
        {
            Hand hand = viewModel.CurrentHand?.Hand;
            if (hand == null || _windowHwnd == IntPtr.Zero)
                return;

            if (_tableHudManager == null)
                _tableHudManager = new TableHudManager(_windowHwnd, hand.Room, true);

            TableHudManager tableHudManager = _tableHudManager;
            // Making the HUD waits for the UI thread, so it is made on a worker.
            Task.Run(() =>
            {
                try
                {
                    HudData hudData = HudDataHelper.GetHudDataOnHandStart(hand, HandSources.Replayer, hand.HeroPlayer, LogSessions.Replayer,
                        new List<string>(), null, viewModel);
                    if (hudData == null)
                        return;

                    hudData.TableHwnd = _windowHwnd;
                    hudData.TableHudManager = tableHudManager;
                    if (_hudProfile != null)
                    {
                        hudData.HudProfile = _hudProfile;
                        hudData.HudPopupProxy = HudProfileProxyProvider.CreateProxy(_hudProfile);
                    }

                    if (!tableHudManager.IsHudCreated)
                        tableHudManager.CreateHud(hudData);
                    else
                        tableHudManager.UpdateHudForNewHand(hudData);
                }
                catch (Exception e)
                {
                    LogSessions.Replayer.LogException("in ReplayerHud.ShowHand", e);
                }
            });
        }
    }
}
