/*
 * Three independent switches for the optional logs, kept in one settings file and read through the
 * shared instance I.
 */
using System;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// Which of the optional logs are written.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ConfigLogging : SingleFileObject<ConfigLogging>
    {
        private static ConfigLogging _i;

        public static ConfigLogging I => _i ?? (_i = new ConfigLogging().Load());

        /// <summary>
        /// All three start false, so no optional log is written until one is turned on.
        /// </summary>
        [ProtoMember(1)]
        public bool EnableHudLogging;

        [ProtoMember(2)]
        public bool EnableAutoImportLogging;

        [ProtoMember(3)]
        public bool EnableDatabaseLogging;
    }
}
