using System;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// Which hands of a player get the notes icon's hand list.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [Config]
    [AutoView]
    [ViewModel(typeof(ConfigNotesIconViewModel))]
    public class ConfigNotesIcon : SingleFileObject<ConfigNotesIcon>
    {
        private static ConfigNotesIcon _i;

        public static ConfigNotesIcon I => _i ?? (_i = new ConfigNotesIcon().Load());

        [ProtoMember(1)]
        public bool ToShowOnlyWithShowdown;

        /// <summary>
        /// Smaller pots, in big blinds, are left out.
        /// </summary>
        [ProtoMember(2)]
        public double MinPotSizeToShowInBB;
    }
}
