using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using HudBase;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Hud;
using ZenreVex.Hud.Entities;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Logging
{
    /// <summary>
    /// Keeps one TableHudManager per poker table window and hands it the table's hands: the live
    /// ones the side programs report and the ones the auto import reads from the hand histories.
    /// A table's manager is made with its first hand and let go when the table window closes. Also
    /// records the tables the HUD was shown on for the telemetry.
    /// </summary>
    public class HudManager
    {
        private readonly IFindTable _findTable;
        private readonly Dictionary<IntPtr, TableHudManager> _tables = new Dictionary<IntPtr, TableHudManager>();
        private readonly SideSoftwareMessagesReceiver _messagesReceiver;

        public HudManager(FindTableDynamic findTable)
        {
            _findTable = findTable;
            _messagesReceiver = new SideSoftwareMessagesReceiver(OnDynamicMessages);
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnHandAutoImported);
            // The receiver's window and the table events belong to the UI thread.
            DispatcherHelper.Invoke(() =>
            {
                _messagesReceiver.Start();
                HudBaseController.WindowClosed += OnTableClosed;
            });
        }

        /// <summary>
        /// A hand the auto import stored: its table window is looked up, and its table's HUD (made
        /// when there is none) updated. Runs on the import's thread.
        /// </summary>
        public void OnHandAutoImported(Hand hand)
        {
            try
            {
                LastHeronameProvider.OnHand(hand);
                Workflow.Get<DeanonimManager>()?.OnHandImported(hand);

                IntPtr tableHwnd = _findTable.FindTable(hand);
                if (tableHwnd == IntPtr.Zero)
                {
                    LogSessions.Hud.LogVerbose($"No table window for auto imported hand #{hand.GameNumber} at {hand.TableName}");
                    return;
                }

                hand.TableHwnd = tableHwnd;
                // The table's own statistics take the hand before its HUD shows them.
                Workflow.Get<TablesPsdCache>()?.OnHandImported(tableHwnd, hand);
                TableHudManager tableHudManager = GetOrCreate(tableHwnd, hand.Room);
                tableHudManager.OnHandAutoImported(hand);

                if (ConfigHudGeneral.I.ShowLastShowdown && hand.HasShowDown)
                {
                    ShowdownHudInfo showdown = ShowdownHudInfo.FromHand(hand);
                    if (showdown != null && tableHudManager.CurrentHudData != null)
                        tableHudManager.HandleNewShowdownInfo(showdown);
                }

                OnHudShown(tableHudManager, hand);
            }
            catch (Exception e)
            {
                LogSessions.Hud.LogException("in HudManager.OnHandAutoImported", e);
            }
        }

        /// <summary>
        /// A table's live messages so far, from a side program; runs on a worker thread.
        /// </summary>
        public void OnDynamicMessages(IntPtr tableHwnd, Rooms room, DynamicMessagesSequence sequence)
        {
            try
            {
                TableHudManager tableHudManager = GetOrCreate(tableHwnd, room);
                tableHudManager.HandleDynamicMsg(sequence);

                Hand hand = tableHudManager.CurrentHudData?.Hand;
                if (hand == null || hand.DynamicMessage != sequence)
                    return;

                Workflow.Get<TableByGamenumberProvider>()?.OnGamePlayed(hand.GameNumber, tableHwnd);
                Workflow.Get<DeanonimManager>()?.OnDynamicHand(hand);
                OnHudShown(tableHudManager, hand);
            }
            catch (Exception e)
            {
                LogSessions.Hud.LogException("in HudManager.OnDynamicMessages", e);
            }
        }

        /// <summary>The table's HUD, or null when the HUD has not met the table.</summary>
        public TableHudManager GetTableHudManager(IntPtr tableHwnd)
        {
            lock (_tables)
                return _tables.TryGetValue(tableHwnd, out TableHudManager manager) ? manager : null;
        }

        private TableHudManager GetOrCreate(IntPtr tableHwnd, Rooms room)
        {
            lock (_tables)
            {
                if (!_tables.TryGetValue(tableHwnd, out TableHudManager manager))
                    _tables[tableHwnd] = manager = new TableHudManager(tableHwnd, room);
                return manager;
            }
        }

        /// <summary>Notes the table for the telemetry the first time its HUD is shown.</summary>
        private static void OnHudShown(TableHudManager tableHudManager, Hand hand)
        {
            if (!tableHudManager.IsHudCreated)
                return;

            lock (HudTelemetry.PlayedTables)
            {
                if (HudTelemetry.PlayedTables.Any(x => x.Hwnd == tableHudManager.TableHwnd && x.ClosedDate == default(DateTime)))
                    return;

                HudTelemetry.PlayedTables.Add(new PlayedTableData
                {
                    Hwnd = tableHudManager.TableHwnd,
                    TelemetryData = TableTelemetryData.FromHand(hand),
                    OpenedDate = DateTime.Now,
                });
            }
        }

        private void OnTableClosed(IntPtr tableHwnd)
        {
            TableHudManager manager;
            lock (_tables)
            {
                if (!_tables.TryGetValue(tableHwnd, out manager))
                    return;
                _tables.Remove(tableHwnd);
            }

            lock (HudTelemetry.PlayedTables)
            {
                foreach (PlayedTableData table in HudTelemetry.PlayedTables.Where(x => x.Hwnd == tableHwnd && x.ClosedDate == default(DateTime)))
                    table.ClosedDate = DateTime.Now;
            }

            manager.Dispose();
            HudViewLogical.OnTableClosed(manager);
            _messagesReceiver.RemoveTable(tableHwnd);
            Workflow.Get<TablesPsdCache>()?.RemoveTable(tableHwnd);
            Workflow.Get<DeanonimManager>()?.OnTableClosed(tableHwnd);
            Workflow.Get<RemoteTitleHelperPSOnce>()?.Forget(tableHwnd);
        }
    }
}
