/*
 * Maps a table name to a nullable room by looking up the text before its first underscore,
 * returning null when that prefix is missing or not recognized.
 */
using System;
using System.Runtime.CompilerServices;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public class PlanetConverterHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Rooms? ReadRoomConvertedFrom(string tableName)
        {
            if (tableName == null)
                return null;

            // Only the first underscore counts, so "AB_C_D" yields the prefix "AB", and a leading
            // underscore gives an empty prefix.
            int delimiterIndex = tableName.IndexOf('_');
            if (delimiterIndex == -1)
                return null;

            string roomAbbreviation = tableName.Substring(0, delimiterIndex);

            return RoomsHelper.IsRoomAbbreviation(roomAbbreviation) ?
                RoomsHelper.RoomFromAbbreviation(roomAbbreviation) : (Rooms?)null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlanetConverterHelper()
        {
        }
    }
}
