using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Poker
{
    public static class RoomsHelper
    {
        /// <summary>
        /// Every real room, in declaration order; Unrecognized is left out, so a list holding all
        /// of these means "any room".
        /// </summary>
        public static readonly IReadOnlyList<Rooms> AllRooms = Enum.GetValues(typeof(Rooms)).Cast<Rooms>().Where(x => x != Rooms.Unrecognized).ToList();

        public static readonly int RoomsCount = AllRooms.Count;

        private static readonly Dictionary<string, Rooms> RoomsByAbbreviation = AllRooms
            .Where(x => x.GetAttribute<AbbreviationAttribute>() != null)
            .ToDictionary(x => x.GetAttribute<AbbreviationAttribute>().Value, x => x, StringComparer.Ordinal);

        /// <summary>
        /// Exact, case-sensitive match against the rooms' Abbreviation attributes.
        /// </summary>
        public static bool IsRoomAbbreviation(string abbreviation)
        {
            return abbreviation != null && RoomsByAbbreviation.ContainsKey(abbreviation);
        }

        /// <summary>
        /// Throws ArgumentException for text that is no room's abbreviation; check it first with
        /// IsRoomAbbreviation.
        /// </summary>
        public static Rooms RoomFromAbbreviation(string abbreviation)
        {
            if (abbreviation != null && RoomsByAbbreviation.TryGetValue(abbreviation, out Rooms room))
                return room;

            throw new ArgumentException($"\"{abbreviation}\" is not a room abbreviation");
        }

        /// <summary>
        /// Null when the member has no such attribute or the value is outside the enum.
        /// </summary>
        internal static T GetAttribute<T>(this Rooms room) where T : Attribute
        {
            var field = Enum.IsDefined(typeof(Rooms), room) ? typeof(Rooms).GetField(room.ToString()) : null;
            return field == null ? null : (T)Attribute.GetCustomAttribute(field, typeof(T));
        }
    }
}
