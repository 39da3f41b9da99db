using System;
using System.Collections.Generic;
using Common;
using ProtoBuf;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    /// <summary>
    /// The colours the user marks players with.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ConfigColorMarkers : SingleFileObject<ConfigColorMarkers>
    {
        private static ConfigColorMarkers _i;

        /// <summary>
        /// The first read loads the file, and later reads return that same instance.
        /// </summary>
        public static ConfigColorMarkers I => _i ?? (_i = new ConfigColorMarkers().Load());

        [ProtoMember(1)]
        public List<ColorMarker> ColorMarkers = new List<ColorMarker>();
    }
}
