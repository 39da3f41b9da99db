namespace ZenreVex.Poker
{
    public static class RoomsExtensions
    {
        /// <summary>
        /// The room's Name attribute, e.g. "GG Network"; a value outside the enum gives its number
        /// as text.
        /// </summary>
        public static string FullName(this Rooms room)
        {
            return room.GetAttribute<NameAttribute>()?.Value ?? room.ToString();
        }

        /// <summary>
        /// Window class of the room's tables, or null for a room whose tables are not looked for.
        /// </summary>
        public static string GetClassName(this Rooms room)
        {
            return room.GetAttribute<ClassNameAttribute>()?.Value;
        }
    }
}
