using System;
using System.Collections.Generic;

namespace ZenreVex.Logging
{
    /// <summary>
    /// The table windows where live hands were played, by game number: a hand history imported
    /// later names its game, and this tells which window showed it.
    /// </summary>
    public class TableByGamenumberProvider
    {
        /// <summary>Games kept; older ones are dropped first.</summary>
        public const int MaxGames = 5000;

        private readonly Dictionary<long, IntPtr> _tables = new Dictionary<long, IntPtr>();
        private readonly Queue<long> _order = new Queue<long>();

        public void OnGamePlayed(long gameNumber, IntPtr tableHwnd)
        {
            lock (_tables)
            {
                if (!_tables.ContainsKey(gameNumber))
                {
                    _order.Enqueue(gameNumber);
                    if (_order.Count > MaxGames)
                        _tables.Remove(_order.Dequeue());
                }
                _tables[gameNumber] = tableHwnd;
            }
        }

        /// <summary>The window the game was played at; IntPtr.Zero when it is not known.</summary>
        public IntPtr GetTable(long gameNumber)
        {
            lock (_tables)
                return _tables.TryGetValue(gameNumber, out IntPtr tableHwnd) ? tableHwnd : IntPtr.Zero;
        }
    }
}
