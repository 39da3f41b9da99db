namespace ZenreVex.Poker
{
    public static class NicknameRoomExtensions
    {
        public static NicknameRoom ToNicknameRoom(this string nickname, Rooms room)
        {
            return new NicknameRoom { Nickname = nickname, Room = room };
        }
    }
}
