using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
    /// <summary>
    /// The user's options of each room that has any: the seat the hero is drawn at by the HUD,
    /// by table size.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [Config]
    [ViewModel(typeof(ConfigRoomOptionsViewModel))]
    public class ConfigRoomOptions : SingleFileObject<ConfigRoomOptions>
    {
        private static ConfigRoomOptions _i;

        public static ConfigRoomOptions I => _i ?? (_i = new ConfigRoomOptions().Load());

        [ProtoMember(1)]
        public List<RoomOptions> Options = new List<RoomOptions>();

        /// <summary>
        /// The seat the user prefers at a table of the size in the room; null when he set none there.
        /// </summary>
        public int? GetPreferedSeat(Rooms room, int tableSize)
        {
            RoomOptions options = Options.FirstOrDefault(x => x.Room == room);
            return options?.SeatOptions?.Count > 0 ? options.GetPreferedSeat(tableSize) : (int?)null;
        }
    }
}
