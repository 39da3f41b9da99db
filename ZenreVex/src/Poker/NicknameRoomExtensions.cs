namespace ZenreVex.Poker
{
    public static class NicknameRoomExtensions
    {
        /// <summary>
        /// The player of this nickname in the room.
        /// </summary>
        public static NicknameRoom ToNicknameRoom(this string nickname, Rooms room)
        {
            return new NicknameRoom { Nickname = nickname, Room = room };
        }
    }
}
