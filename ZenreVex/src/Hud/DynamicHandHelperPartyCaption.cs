/*
 * Turns raw dynamic hand-history messages into Hand objects for the HUD. OnReceived strips header
 * lines in a fixed order: a HANDLE line with a hex window handle, an optional SITOUT line with a
 * hex seat mask, and an optional #Game line. It then parses the rest and returns a hand only when
 * both blinds were posted first. A lock runs one message at a time, and an expiring set of game
 * numbers marks the first hand seen for each game. GetHandDynamicId takes the first element of the
 * message's strokes as the hand's id.
 */
using System;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Hud
{
    public partial class DynamicHandHelperPartyCaption : IDynamicHandHelper
    {
        private readonly IHeronameProvider _herionameProvider;
        private readonly object _ppSyncObject = new object();
        /// <summary>
        /// Holds game numbers already returned; a hand whose number is absent is flagged as a
        /// startup hand.
        /// </summary>
        private readonly ExpirableHashSet<long> _startupDynamicHands = new ExpirableHashSet<long>();
        private IRegHelper _regHelper;

        public Hand OnReceived(string msg)
        {
            lock (_ppSyncObject)
            {
                try
                {
                    LogSessions.Hud.LogString("PP Dynamic", msg);
                    // Messages without a dealt line return null before any parsing.
                    if (!msg.Contains("Dealt to "))
                        return null;

                    var tableHwnd = new IntPtr(long.Parse(msg.BetweenFirstAndNext("HANDLE=", "\r\n"),
                        System.Globalization.NumberStyles.HexNumber));
                    // Each FromFirstToEnd drops the header line just read, so HANDLE, then SITOUT,
                    // then #Game must arrive in that order.
                    msg = msg.FromFirstToEnd("\r\n");

                    string sitoutStr = null;
                    if (msg.StartsWith("SITOUT"))
                    {
                        sitoutStr = msg.BetweenFirstAndNext("SITOUT=", "\r\n");
                        msg = msg.FromFirstToEnd("\r\n");
                    }

                    if (msg.StartsWith("#Game"))
                        msg = msg.FromFirstToEnd("\r\n");

                    {
                        var h = Hand.FromPartyPokerDynamicHhOrCatch(msg, _regHelper, tableHwnd);
                        // Hands lacking either a first big blind or a first small blind post fall
                        // through and yield null.
                        if (h != null && h.Players.Any(x => x.PostedBigBlindFirst) && h.Players.Any(x => x.PostedSmallBlindFirst))
                        {
                            h.IsDynamic = true;
                            h.TableHwnd = tableHwnd;
                            // No recorded actions yet means the hand is still in its initial
                            // state.
                            h.IsInInitialState = !h.GetAllActions().Any();

                            if (h.Heroname == null)
                                h.Heroname = _herionameProvider.GetHeroname();

                            // With no SITOUT line the mask stays 0.
                            var data = 0;
                            if (sitoutStr != null)
                            {
                                data = int.Parse(sitoutStr, System.Globalization.NumberStyles.HexNumber);
                            }

                            // The mask value from GetBits(1, i) at index i applies to seat i + 1.
                            for (int i = 0; i < h.TableSize; i++)
                            {
                                if ((data.GetBits(1, i) > 0))
                                {
                                    // Tourney players are kept and only flagged; cash players are
                                    // removed unless they acted on some street.
                                    if (h.IsTourney)
                                    {
                                        var player = h.Players.FirstOrDefault(x => x.SeatNmb == i + 1);
                                        if (player != null)
                                            player.IsSittingOut = true;
                                    }
                                    else
                                    {
                                        var player = h.Players.FirstOrDefault(x => x.SeatNmb == i + 1);
                                        if (player != null && !h.StreetDatas.Any(x => x.Actions.Any(y => y.Nickname == player.Nickname)))
                                            h.Players.Remove(player);
                                    }
                                }
                            }

                            h.SideSoftware = SideSoftware.PartyCaption;

                            // Later messages with the same game number are not flagged again until
                            // the set entry expires.
                            if (!_startupDynamicHands.Contains(h.GameNumber))
                            {
                                h.IsStartupDynamicHand = true;
                                _startupDynamicHands.AddExpirable(h.GameNumber);
                            }

                            return h;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any failure is logged with the remaining message text, and null is returned.
                    LogSessions.Hud.LogExceptionUnique("in HandBuilderPartyCaption.OnmsgReceived\n" + msg, e);
                }

                return null;
            }
        }

        public string GetHandDynamicId(string msg)
        {
            return msg.GetStrokes()[0];
        }
    }
}
