using System;
using System.Linq;
using Common;
using ZenreVex.Database;
using ZenreVex.Logging;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Hud.Остальное
{
    /// <summary>
    /// Builds the hand of a table from one side program's messages, with the table's name and game
    /// read from its window title once the client has written the title in full.
    /// </summary>
    public class HandFromMessageManager
    {
        private readonly Rooms _room;
        private readonly SideSoftware _sideSoftware;
        private readonly ITableTitleDataHelper _tableTitleDataHelper;
        private readonly IVerifyTableTitle _verifyTableTitle;
        private readonly IDynamicHandHelper _dynamicHandHelper;
        private readonly TableTitleReader _tableTitleReader = new TableTitleReader();

        public HandFromMessageManager(Rooms room, SideSoftware sideSoftware, IHeronameProvider heronameProvider,
            ITableTitleDataHelper tableTitleDataHelper, IVerifyTableTitle verifyTableTitle)
        {
            _room = room;
            _sideSoftware = sideSoftware;
            _tableTitleDataHelper = tableTitleDataHelper;
            _verifyTableTitle = verifyTableTitle;
            _dynamicHandHelper = sideSoftware == SideSoftware.PartyCaption
                ? new DynamicHandHelperPartyCaption(heronameProvider, Workflow.Get<IRegHelper>())
                : (IDynamicHandHelper)new DynamicHandHelperHh(room, sideSoftware, heronameProvider);
        }

        /// <summary>
        /// The hand as the sequence's latest message tells it; null when the message holds no hand.
        /// </summary>
        public Hand GetHand(DynamicMessagesSequence msg)
        {
            string lastMessage = msg.Messages.LastOrDefault();
            if (lastMessage == null)
                throw new ArgumentException($"No messages in {msg.IndexString}");

            Hand hand = _dynamicHandHelper.OnReceived(lastMessage);
            if (hand == null)
                return null;

            hand.DynamicMessage = msg;
            hand.SideSoftware = _sideSoftware;
            hand.IsDynamic = true;
            if (hand.Room == Rooms.Unrecognized)
                hand.Room = _room;
            ReadTableTitle(hand);
            return hand;
        }

        private void ReadTableTitle(Hand hand)
        {
            if (hand.TableHwnd == IntPtr.Zero)
                return;

            // A PokerStars table keeps its title, so it is read from the client once per window.
            string title = _room == Rooms.PokerStars
                ? Workflow.Get<RemoteTitleHelperPSOnce>()?.GetTitle(hand.TableHwnd)
                : _tableTitleReader.ReadTitleUntilVerified(() => WinApiHelper.IsWindow(hand.TableHwnd) ? WinApiHelper.GetWindowTitle(hand.TableHwnd) : null,
                    _verifyTableTitle);
            if (title == null)
                return;

            hand.TableTitle = title;
            if (_tableTitleDataHelper == null || !_verifyTableTitle.Verify(title))
                return;

            var data = _tableTitleDataHelper.GetData(title);
            if (string.IsNullOrEmpty(hand.TableName))
                hand.TableName = data.TableName;
            hand.IsZoom |= data.IsZoom;
        }
    }
}
