using System;
using System.Collections.Generic;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// The filter groups of boards that stats are split by, one list per street, as the ids of the
    /// groups.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [Config]
    [ViewModel(typeof(ConfigBoardGroupsViewModel))]
    public class ConfigBoardGroups : SingleFileObject<ConfigBoardGroups>
    {
        private static ConfigBoardGroups _i;

        public static ConfigBoardGroups I => _i ?? (_i = new ConfigBoardGroups().Load());

        [ProtoMember(1)]
        public List<int> FlopGroups = new List<int>();

        [ProtoMember(2)]
        public List<int> TurnGroups = new List<int>();

        [ProtoMember(3)]
        public List<int> RiverGroups = new List<int>();
    }
}
