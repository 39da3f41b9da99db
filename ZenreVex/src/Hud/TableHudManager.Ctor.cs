using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    public partial class TableHudManager
    {
        /// <summary>
        /// The HUD of one table window; it shows nothing until the first hand of the table arrives.
        /// </summary>
        public TableHudManager(IntPtr tableHwnd, Rooms room, bool isReplayer = false)
        {
            _tableHwnd = tableHwnd;
            _room = room;
            IsReplayer = isReplayer;
            _regHelper = Workflow.Get<IRegHelper>();
            _tablesPsdCache = Workflow.Get<TablesPsdCache>();
            _dynamicHandsFlow = new TableDynamicHandsFlow();
            _playersInTableStatsMode = new List<string>();
            Log = isReplayer ? LogSessions.Replayer : LogSessions.GetTableSession(tableHwnd);
        }
    }
}
