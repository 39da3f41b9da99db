using System;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// The settings of the hand views of hand lists; a hand list's context carries the ones its
    /// views follow.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [Config]
    public class ConfigHandView : SingleFileObject<ConfigHandView>
    {
        private static ConfigHandView _i;

        public static ConfigHandView I => _i ?? (_i = new ConfigHandView().Load());
    }
}
