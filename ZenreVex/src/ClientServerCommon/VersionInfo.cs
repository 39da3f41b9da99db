/*
 * Holds the protobuf-net contract of the server's version answer. ProtoMember numbers are field
 * numbers on the wire, so they must stay fixed and any new field needs a new number. Strings the
 * server does not send stay null.
 */
using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>
    /// The server's answer about program versions: the newest version, whether this client must
    /// update or can no longer run, and the web addresses the program links to (in English and
    /// Russian).
    /// </summary>
    [ProtoContract]
    public class VersionInfo
    {
        /// <summary>
        /// Bool fields missing from the message stay false, so an answer without flags reads as
        /// neither required nor unsupported.
        /// </summary>
        [ProtoMember(1)]
        public bool IsRequired;

        [ProtoMember(2)]
        public bool IsUnsupported;

        /// <summary>
        /// Version text exactly as sent; it is kept as a string and not parsed here.
        /// </summary>
        [ProtoMember(3)]
        public string CurrentVersion;

        /// <summary>
        /// Addresses come in pairs on consecutive numbers, En then Ru.
        /// </summary>
        [ProtoMember(4)]
        public string PurchaseUrlEn;

        [ProtoMember(5)]
        public string PurchaseUrlRu;

        [ProtoMember(6)]
        public string WhatsNewUrlEn;

        [ProtoMember(7)]
        public string WhatsNewUrlRu;

        [ProtoMember(8)]
        public string CaptionsUrlEn;

        [ProtoMember(9)]
        public string CaptionsUrlRu;

        [ProtoMember(10)]
        public string ExpressionHelpUrlEn;

        [ProtoMember(11)]
        public string ExpressionHelpUrlRu;

        [ProtoMember(12)]
        public string IPokerToolsUrlEn;

        [ProtoMember(13)]
        public string IPokerToolsUrlRu;

        [ProtoMember(14)]
        public string KingsConverterUrlEn;

        [ProtoMember(15)]
        public string KingsConverterUrlRu;

        [ProtoMember(16)]
        public string MPNToolsUrlEn;

        [ProtoMember(17)]
        public string MPNToolsUrlRu;

        [ProtoMember(18)]
        public string PlanetConverterUrlEn;

        [ProtoMember(19)]
        public string PlanetConverterUrlRu;

        [ProtoMember(20)]
        public string StarsHelperUrlEn;

        [ProtoMember(21)]
        public string StarsHelperUrlRu;

        [ProtoMember(22)]
        public string WPNToolsUrlEn;

        [ProtoMember(23)]
        public string WPNToolsUrlRu;

        [ProtoMember(24)]
        public string WhyDynamicHUDIsNotSupportedUrlEn;

        [ProtoMember(25)]
        public string WhyDynamicHUDIsNotSupportedUrlRu;

        [ProtoMember(26)]
        public string WhyHhConverterRequiredUrlEn;

        [ProtoMember(27)]
        public string WhyHhConverterRequiredUrlRu;

        [ProtoMember(28)]
        public string WhySidesoftwareRequiredUrlEn;

        [ProtoMember(29)]
        public string WhySidesoftwareRequiredUrlRu;

        /// <summary>
        /// Unlike the fields above, this field and the next hold one address for every language.
        /// </summary>
        [ProtoMember(30)]
        public string SessionLordUrl;

        [ProtoMember(31)]
        public string TableOptimizerUrl;
    }
}
