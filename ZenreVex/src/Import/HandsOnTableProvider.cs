/*
 * Subscribes to HandAutoImported when constructed and keeps up to MaxHandsPerTable hands for each
 * table name, newest first. Lookups read the window's title through the Win32 GetWindowText call
 * and pick the stored table whose name appears in that title. The event handler and the lookups
 * share the dictionary under one lock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Common;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    /// <summary>
    /// Keeps the last auto-imported hands of each table, by table name, and finds a client's table
    /// window by the table name in its title.
    /// </summary>
    public class HandsOnTableProvider : IHandsOnTableProvider
    {
        public const int MaxHandsPerTable = 100;

        private readonly Dictionary<string, List<Hand>> _hands = new Dictionary<string, List<Hand>>();

        public HandsOnTableProvider()
        {
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnHandAutoImported);
        }

        public List<Hand> GetLastHandsOnTable(nint tableHwnd)
        {
            string title = GetWindowTitle(tableHwnd);
            // A window with no readable title matches no table and gives null rather than an empty
            // list.
            if (string.IsNullOrEmpty(title))
                return null;

            lock (_hands)
            {
                // The longest matching name wins. Example: a title containing "Table 12" also
                // contains "Table 1", and the 8-character key is chosen.
                List<Hand> hands = _hands.Where(x => title.Contains(x.Key)).OrderByDescending(x => x.Key.Length).Select(x => x.Value).FirstOrDefault();
                // A copy is returned, so callers can use it while new hands keep arriving.
                return hands?.ToList();
            }
        }

        public bool HasHandsOnTable(nint tableHwnd)
        {
            return GetLastHandsOnTable(tableHwnd)?.Count > 0;
        }

        private void OnHandAutoImported(Hand hand)
        {
            if (string.IsNullOrEmpty(hand.TableName))
                return;

            lock (_hands)
            {
                if (!_hands.TryGetValue(hand.TableName, out List<Hand> hands))
                    _hands[hand.TableName] = hands = new List<Hand>();
                // Hands are kept newest first, and the 101st hand pushes out the oldest one at the
                // end.
                hands.Insert(0, hand);
                if (hands.Count > MaxHandsPerTable)
                    hands.RemoveAt(hands.Count - 1);
            }
        }

        private static string GetWindowTitle(nint hwnd)
        {
            var title = new StringBuilder(512);
            return GetWindowText(hwnd, title, title.Capacity) > 0 ? title.ToString() : null;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(nint hWnd, StringBuilder lpString, int nMaxCount);
    }
}
