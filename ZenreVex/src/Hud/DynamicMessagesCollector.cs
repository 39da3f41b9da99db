using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Gathers the side programs' messages table by table. Each message names its table window by
    /// a first line "HANDLE=&lt;hex handle&gt;"; every message received gives the table's messages
    /// so far as a new numbered sequence.
    /// </summary>
    public class DynamicMessagesCollector
    {
        /// <summary>Messages kept per table; older ones are dropped first.</summary>
        public const int MaxMessagesPerTable = 200;

        private readonly Dictionary<IntPtr, TableMessages> _tables = new Dictionary<IntPtr, TableMessages>();
        private int _indexOverall;

        /// <summary>
        /// The table's sequence with the message added; null (and no table) for a message that
        /// names no table.
        /// </summary>
        public DynamicMessagesSequence Add(SideSoftware sideSoftware, string message, out IntPtr tableHwnd)
        {
            tableHwnd = GetTableHwnd(message);
            if (tableHwnd == IntPtr.Zero)
                return null;

            lock (_tables)
            {
                if (!_tables.TryGetValue(tableHwnd, out TableMessages table))
                    _tables[tableHwnd] = table = new TableMessages();

                table.Messages.Add(message);
                if (table.Messages.Count > MaxMessagesPerTable)
                    table.Messages.RemoveAt(0);

                return new DynamicMessagesSequence
                {
                    SideSoftware = sideSoftware,
                    IndexOverall = ++_indexOverall,
                    IndexOnTable = ++table.Index,
                    Messages = table.Messages.ToList(),
                };
            }
        }

        /// <summary>Forgets the messages of a closed table.</summary>
        public void RemoveTable(IntPtr tableHwnd)
        {
            lock (_tables)
                _tables.Remove(tableHwnd);
        }

        /// <summary>The handle in the message's HANDLE line; IntPtr.Zero when it has none or it can't be read.</summary>
        public static IntPtr GetTableHwnd(string message)
        {
            string handle = message?.BetweenFirstAndNext("HANDLE=", "\r\n")?.Trim();
            return handle != null && long.TryParse(handle, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out long value)
                ? new IntPtr(value)
                : IntPtr.Zero;
        }

        /// <summary>The room whose tables the side program works with (by the rooms' SideSoftware attributes).</summary>
        public static Rooms GetRoom(SideSoftware sideSoftware)
        {
            foreach (FieldInfo field in typeof(Rooms).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (field.GetCustomAttribute<SideSoftwareAttribute>()?.Values.Contains(sideSoftware) == true)
                    return (Rooms)field.GetValue(null);
            }
            return Rooms.Unrecognized;
        }

        private class TableMessages
        {
            public readonly List<string> Messages = new List<string>();
            public int Index;
        }
    }
}
