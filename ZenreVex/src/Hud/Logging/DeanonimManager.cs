using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Logging
{
    /// <summary>
    /// Tells who sits on anonymous tables. The client shows such tables with made-up names, while
    /// the hand history written afterwards names the players; a live hand and the imported history
    /// of the same game are matched seat by seat, and the real names are kept for the table's
    /// seats until another history tells otherwise.
    /// </summary>
    public class DeanonimManager
    {
        /// <summary>Live anonymous games kept to be matched; older ones are dropped first.</summary>
        public const int MaxGames = 1000;

        private readonly Dictionary<long, IntPtr> _anonymousGames = new Dictionary<long, IntPtr>();
        private readonly Queue<long> _order = new Queue<long>();
        private readonly Dictionary<IntPtr, Dictionary<int, string>> _seats = new Dictionary<IntPtr, Dictionary<int, string>>();

        /// <summary>Notes a live hand of an anonymous table, to match with its history later.</summary>
        public void OnDynamicHand(Hand hand)
        {
            if (!hand.IsAnonimousTable || hand.TableHwnd == IntPtr.Zero)
                return;

            lock (_seats)
            {
                if (_anonymousGames.ContainsKey(hand.GameNumber))
                    return;
                _anonymousGames[hand.GameNumber] = hand.TableHwnd;
                _order.Enqueue(hand.GameNumber);
                if (_order.Count > MaxGames)
                    _anonymousGames.Remove(_order.Dequeue());
            }
        }

        /// <summary>
        /// Takes the real names from an imported history whose game was seen live on an anonymous
        /// table.
        /// </summary>
        public void OnHandImported(Hand hand)
        {
            if (hand.IsAnonimousTable)
                return;

            lock (_seats)
            {
                if (!_anonymousGames.TryGetValue(hand.GameNumber, out IntPtr tableHwnd))
                    return;

                _seats[tableHwnd] = hand.Players.ToDictionary(x => x.SeatNmb, x => x.Nickname);
            }
        }

        /// <summary>The real name of the player on the seat; null when not known.</summary>
        public string GetNickname(IntPtr tableHwnd, int seatNmb)
        {
            lock (_seats)
                return _seats.TryGetValue(tableHwnd, out Dictionary<int, string> seats) && seats.TryGetValue(seatNmb, out string nickname)
                    ? nickname
                    : null;
        }

        public void OnTableClosed(IntPtr tableHwnd)
        {
            lock (_seats)
                _seats.Remove(tableHwnd);
        }
    }
}
