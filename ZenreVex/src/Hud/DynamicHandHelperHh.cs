using System;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    /// <summary>
    /// For side programs whose messages carry the hand history of the running hand as written so
    /// far, headed by the table window's handle ("HANDLE=1A2B" on the first line).
    /// </summary>
    public class DynamicHandHelperHh : IDynamicHandHelper
    {
        private readonly Rooms _room;
        private readonly SideSoftware _sideSoftware;
        private readonly IHeronameProvider _heronameProvider;

        public DynamicHandHelperHh(Rooms room, SideSoftware sideSoftware, IHeronameProvider heronameProvider)
        {
            _room = room;
            _sideSoftware = sideSoftware;
            _heronameProvider = heronameProvider;
        }

        /// <summary>Null when the message has no handle line or its hand history can't be read.</summary>
        public Hand OnReceived(string msg)
        {
            try
            {
                string handle = msg.BetweenFirstAndNext("HANDLE=", "\r\n");
                if (handle == null)
                    return null;

                var tableHwnd = new IntPtr(long.Parse(handle.Trim(), System.Globalization.NumberStyles.HexNumber));
                Hand hand = Hand.FromHandHistory(msg.FromFirstToEnd("\r\n"), null, null, _room, true);
                if (hand == null)
                    return null;

                hand.TableHwnd = tableHwnd;
                hand.SideSoftware = _sideSoftware;
                hand.IsInInitialState = !hand.GetAllActions().Any();
                if (hand.Heroname == null)
                    hand.Heroname = _heronameProvider.GetHeroname();
                return hand;
            }
            catch (Exception e)
            {
                LogSessions.Hud.LogExceptionUnique($"in DynamicHandHelperHh.OnReceived ({_sideSoftware})\n" + msg, e);
                return null;
            }
        }

        /// <summary>The handle line: one running hand per table.</summary>
        public string GetHandDynamicId(string msg)
        {
            return msg.GetStrokes()[0];
        }
    }
}
