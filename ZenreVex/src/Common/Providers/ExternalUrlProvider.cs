/*
 * Holds a process-wide set of web links as public static strings, most of them in English and
 * Russian pairs, and fills them from a VersionInfo object. ReadLinksFromVersionInfo must run
 * before the fields are read. Until then every field holds null, the default for a static string.
 * Each call overwrites all fields, so every caller that reads them sees the latest values.
 */
using System.Collections.Concurrent;
using ClientServerCommon;

namespace ZenreVex.Common.Providers
{
    public class ExternalUrlProvider
    {
        #region Urls
        /// <summary>
        /// Each link with an En/Ru pair is stored twice, so callers pick the field that matches the
        /// language to show.
        /// </summary>
        public static string PlanetConverterUrlEn;
        public static string PlanetConverterUrlRu;

        public static string KingsConverterUrlEn;
        public static string KingsConverterUrlRu;

        public static string IPokerToolsEn;
        public static string IPokerToolsRu;

        public static string WPNToolsUrlEn;
        public static string WPNToolsUrlRu;

        public static string MPNToolsUrlEn;
        public static string MPNToolsUrlRu;

        /// <summary>
        /// The Party, Pacific and Stars caption fields are each set from the same CaptionsUrlEn and
        /// CaptionsUrlRu values, so the three pairs always hold identical links after a read.
        /// </summary>
        public static string PartyCaptionUrlEn;
        public static string PartyCaptionUrlRu;
        public static string PacificCaptionUrlEn;
        public static string PacificCaptionUrlRu;
        public static string StarsCaptionUrlEn;
        public static string StarsCaptionUrlRu;
        public static string StarsHelperUrlEn;
        public static string StarsHelperUrlRu;

        /// <summary>
        /// SessionLordUrl and TableOptimizerUrl have no language pair, so the same link is used for
        /// every language.
        /// </summary>
        public static string SessionLordUrl;
        public static string TableOptimizerUrl;
        public static string WhatsNewUrlEn;
        public static string WhatsNewUrlRu;
        public static string PurchaseUrlEn;
        public static string PurchaseUrlRu;
        public static string ExpressionHelpUrlEn;
        public static string ExpressionHelpUrlRu;
        public static string WhyDynamicHUDIsNotSupportedUrlEn;
        public static string WhyDynamicHUDIsNotSupportedUrlRu;
        public static string WhyHhConverterRequiredUrlEn;
        public static string WhyHhConverterRequiredUrlRu;
        public static string WhySidesoftwareRequiredUrlEn;
        public static string WhySidesoftwareRequiredUrlRu;
        #endregion

        /// <summary>
        /// Copies each link from versionInfo into the matching static field, with no checks: a null
        /// or empty link in versionInfo is stored as is. If versionInfo itself is null, the first
        /// property read throws NullReferenceException before any field is assigned, so the old
        /// values stay in place.
        /// </summary>
        public static void ReadLinksFromVersionInfo(VersionInfo versionInfo)
        {
            PlanetConverterUrlEn = versionInfo.PlanetConverterUrlEn;
            PlanetConverterUrlRu = versionInfo.PlanetConverterUrlRu;

            KingsConverterUrlEn = versionInfo.KingsConverterUrlEn;
            KingsConverterUrlRu = versionInfo.KingsConverterUrlRu;

            IPokerToolsEn = versionInfo.IPokerToolsUrlEn;
            IPokerToolsRu = versionInfo.IPokerToolsUrlRu;

            WPNToolsUrlRu = versionInfo.WPNToolsUrlRu;
            WPNToolsUrlEn = versionInfo.WPNToolsUrlEn;

            MPNToolsUrlEn = versionInfo.MPNToolsUrlEn;
            MPNToolsUrlRu = versionInfo.MPNToolsUrlRu;

            // The caption values are shared, not per-room: changing one room's caption link needs
            // a distinct VersionInfo property.
            PartyCaptionUrlEn = versionInfo.CaptionsUrlEn;
            PartyCaptionUrlRu = versionInfo.CaptionsUrlRu;

            PacificCaptionUrlEn = versionInfo.CaptionsUrlEn;
            PacificCaptionUrlRu = versionInfo.CaptionsUrlRu;
            
            StarsCaptionUrlEn = versionInfo.CaptionsUrlEn;
            StarsCaptionUrlRu = versionInfo.CaptionsUrlRu;
            
            StarsHelperUrlEn = versionInfo.StarsHelperUrlEn;
            StarsHelperUrlRu = versionInfo.StarsHelperUrlRu;

            // These last fields are assigned one by one in this order, but no assignment depends
            // on another, so the order has no effect.
            SessionLordUrl = versionInfo.SessionLordUrl;
            TableOptimizerUrl = versionInfo.TableOptimizerUrl;
            WhatsNewUrlRu = versionInfo.WhatsNewUrlRu;
            WhatsNewUrlEn = versionInfo.WhatsNewUrlEn;
            PurchaseUrlEn = versionInfo.PurchaseUrlEn;
            PurchaseUrlRu = versionInfo.PurchaseUrlRu;
            ExpressionHelpUrlEn = versionInfo.ExpressionHelpUrlEn;
            ExpressionHelpUrlRu = versionInfo.ExpressionHelpUrlRu;
            WhyDynamicHUDIsNotSupportedUrlEn = versionInfo.WhyDynamicHUDIsNotSupportedUrlEn;
            WhyDynamicHUDIsNotSupportedUrlRu = versionInfo.WhyDynamicHUDIsNotSupportedUrlRu;
            WhyHhConverterRequiredUrlEn = versionInfo.WhyHhConverterRequiredUrlEn;
            WhyHhConverterRequiredUrlRu = versionInfo.WhyHhConverterRequiredUrlRu;
            WhySidesoftwareRequiredUrlEn = versionInfo.WhySidesoftwareRequiredUrlEn;
            WhySidesoftwareRequiredUrlRu = versionInfo.WhySidesoftwareRequiredUrlRu;
        }
    }
}
