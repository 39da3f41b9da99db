using System;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// The manual import's choices kept between runs: the folder imported last and the period of
    /// hands to import (months back; 0 for all).
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ConfigImport : SingleFileObject<ConfigImport>
    {
        private static ConfigImport _i;

        public static ConfigImport I => _i ?? (_i = new ConfigImport().Load());

        [ProtoMember(1)]
        public string LastImportDirectory;

        [ProtoMember(2)]
        public int LastMonthsToImport;
    }
}
