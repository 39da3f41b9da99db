/*
 * Maps HhConverters values to display names and to Russian or English download addresses, with
 * names read from NameAttribute through a shared cache.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.Providers;
using JetBrains.Annotations;
using System.Runtime.CompilerServices;

namespace ZenreVex.Poker
{
    public static class HhConvertersExtensions
    {
        /// <summary>
        /// Built once and shared by every Name call, so attribute lookups are not repeated per
        /// call.
        /// </summary>
        private static readonly EnumAttributesCache<HhConverters, NameAttribute> Cache = new EnumAttributesCache<HhConverters, NameAttribute>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static string Name(this HhConverters converter)
        {
            // Falls back to the enum member's own name when no attribute value comes back, so the
            // result is never null.
            return Cache.GetValue(converter)?.Value ?? converter.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static string DownloadLinkRu(this HhConverters hhConverter)
        {
            // Only PlanetConverter and KingsConverter have their own addresses, and every other
            // member gets the same fixed fallback.
            if (hhConverter == HhConverters.PlanetConverter)
                return ExternalUrlProvider.PlanetConverterUrlRu;
            if (hhConverter == HhConverters.KingsConverter)
                return ExternalUrlProvider.KingsConverterUrlRu;
            return "http://google.com";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static string DownloadLinkEn(this HhConverters hhConverter)
        {
            if (hhConverter == HhConverters.PlanetConverter)
                return ExternalUrlProvider.PlanetConverterUrlEn;
            if (hhConverter == HhConverters.KingsConverter)
                return ExternalUrlProvider.KingsConverterUrlEn;
            return "http://google.com";
        }
    }
}
