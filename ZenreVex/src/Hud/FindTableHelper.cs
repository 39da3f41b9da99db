/*
 * Finds the window handle of the poker table where a parsed hand was played. FindTable runs window
 * searches in a room-specific order of window classes, checking each title with IsTableMatch, and
 * returns the first non-zero handle. IsTableMatch accepts a title that contains the table name
 * unless the text right after the name suggests a different table.
 */
using System;
using Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Config;
using ZenreVex.Poker;
using System.Runtime.CompilerServices;
using System.Linq;
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.Hud
{
    public class FindTableHelper: IFindTable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IntPtr FindTable(Hand hand)
        {
            IntPtr result;
            if (hand.Room == Rooms.Pacific)
            {
                result = WinApiHelper.FindTablePacific(titleText =>
                        IsTableMatch(hand.TableName, hand.Room, titleText),
                    hand.Room.GetClassName());
                // For Pacific, the "Qt5QWindowIcon" class is tried only when the room's own class
                // finds nothing.
                if (result == IntPtr.Zero)
                {
                    result = WinApiHelper.FindTablePacific(titleText =>
                        IsTableMatch(hand.TableName, hand.Room, titleText),
                        "Qt5QWindowIcon");
                }
                // With HUD on converted hand histories enabled, a search with no class filter is
                // the last resort.
                if (ConfigHudGeneral.I.EnableHudBasedOnConvertedHh && result == IntPtr.Zero)
                {
                    result = WinApiHelper.FindTable(titleText => IsTableMatch(hand.TableName, hand.Room, titleText), null);
                }
                return result;
            }

            result = WinApiHelper.FindTable(titleText => IsTableMatch(hand.TableName, hand.Room, titleText),
                hand.Room.GetClassName());
            if (result != IntPtr.Zero)
                return result;

            // Only reached with a zero result, so these room fallbacks search again rather than
            // override a found window.
            if (hand.Room == Rooms.WinningPokerNetwork)
            {
                result = WinApiHelper.FindTable(titleText => IsTableMatch(hand.TableName, hand.Room, titleText), null);
            }
            if (hand.Room == Rooms.IPoker)
            {
                result = WinApiHelper.FindTable(titleText => IsTableMatch(hand.TableName, hand.Room, titleText),
                    "Qt5QWindowIcon");
            }
            if (ConfigHudGeneral.I.EnableHudBasedOnConvertedHh && result == IntPtr.Zero)
            {
                result = WinApiHelper.FindTable(titleText => IsTableMatch(hand.TableName, hand.Room, titleText), null);
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsTableMatch(string tableName, Rooms room, string tableTitle)
        {
            // Ordinal search, so case must match exactly.
            int indexOf = tableTitle.IndexOf(tableName, StringComparison.Ordinal);

            if (indexOf == -1)
                return false;

            // stars tables has table name + seat number, like: Table_2
            if (room == Rooms.PokerStars)
                return true;

            StringReader reader = new StringReader(tableTitle);
            reader.SkipTo(indexOf + tableName.Length);
            // A number directly after the name, as in "Table 1" inside "Table 12", means another
            // table, so the title is rejected.
            var seatNumber = reader.ReadIntFromCurrent(true);

            if (seatNumber != null)
                return false;

            if (global::Common.StringExtensions.EndsWithInteger(tableName))
                return true;

            // A fresh reader starts again just past the name.
            reader = new StringReader(tableTitle).SkipTo(indexOf + tableName.Length);
            if (reader.Current != ' ')
                return true;

            // For a name followed by " 7", 7 < 100 rejects the title; " 250" or no number (null
            // comparison is false) accepts it.
            var nextNumber = reader.Skip(1).ReadIntFromCurrent(true);
            if (nextNumber < 100)
                return false;

            return true;
        }
    }
}
