using System;
using System.Collections.Generic;
using Common;
using ProtoBuf;
using ZenreVex.Database;

namespace ZenreVex.Config
{
    /// <summary>
    /// Automatic import: the folders watched for new hand histories, the archive that imported
    /// files are moved to, and the other tracker's database that new hands can be taken from.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [Config]
    [ViewModel(typeof(ConfigAutoImportViewModel))]
    public partial class ConfigAutoImport : SingleFileObject<ConfigAutoImport>
    {
        private static ConfigAutoImport _i;

        public static ConfigAutoImport I => _i ?? (_i = new ConfigAutoImport().Load());

        [ProtoMember(1)]
        public List<string> AutoImportFolders = new List<string>();

        /// <summary>
        /// Imported files are moved here while EnableArchive is on.
        /// </summary>
        [ProtoMember(2)]
        public string ArchiveDirectory;

        [ProtoMember(3)]
        public bool EnableArchive;

        /// <summary>
        /// New hands are taken from the other tracker's database instead of the folders.
        /// </summary>
        [ProtoMember(4)]
        public bool EnableImportFromSideTracker;

        [ProtoMember(5)]
        public string SideDatabaseName;

        [ProtoMember(6)]
        public ServerConnection SideServerConnection;
    }
}
