using ProtoBuf;

namespace ZenreVex.RangeResearch {
    [ProtoContract]
    public class ConfigRangeResearch : global::Common.SingleFileObject<ConfigRangeResearch> {
        private static ConfigRangeResearch _instance;

        /// <summary>
        /// Field number 1 identifies this value in the saved file; keep it on rename.
        /// </summary>
        [ProtoMember(1)]
        public int ReportPopupProfileId;

        /// <summary>
        /// Loaded from file on first access, then cached.
        /// </summary>
        public static ConfigRangeResearch I {
            get { return _instance ?? (_instance = new ConfigRangeResearch().Load()); }
        }
    }
}
