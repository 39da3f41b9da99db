/*
 * Reads the product version of an executable in the working directory, parses and caches it, and
 * compares it with a newest version supplied from outside. Assigning VersionInfo stores that
 * newest string and copies the local version's four parts into the public number fields, which
 * IsHigherOrEqual compares; until then they stay zero.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using ClientServerCommon;

namespace ZenreVex
{
    public static class VersionProvider
    {
        public static String NewestVersion;

        public static int FirstVersionNumber;

        public static int SecondVersionNumber;

        public static int ThirdVersionNumber;

        public static int FourthVersionNumber;

        private static ClientVersionInfo clientVersion;

        public static string VersionString
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Reads file metadata on every access; only Version caches the result.
                return FileVersionInfo.GetVersionInfo(Environment.CurrentDirectory + "\\calsalia.exe")
                    .ProductVersion;
            }
        }

        public static bool IsUpToDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (NewestVersion == null || VersionString == NewestVersion); }
        }

        /// <summary>
        /// Parsed on first read, then reused.
        /// </summary>
        public static ClientVersionInfo Version
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return clientVersion ?? (clientVersion = ClientVersionInfo.Parse(VersionString)); }
        }

        public static VersionInfo VersionInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                NewestVersion = value.CurrentVersion;
                FirstVersionNumber = Version.Main;
                SecondVersionNumber = Version.Major;
                ThirdVersionNumber = Version.Minor;
                FourthVersionNumber = Version.Fix;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsHigherOrEqual(int first, int second, int third, int forth)
        {
            if (FirstVersionNumber != first) return FirstVersionNumber > first;
            if (SecondVersionNumber != second) return SecondVersionNumber > second;
            if (ThirdVersionNumber != third) return ThirdVersionNumber > third;
            return FourthVersionNumber >= forth;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetUserFriendlyVersion(string version)
        {
            // Strips one trailing ".0" only: "1.0.0" becomes "1.0".
            if (!version.EndsWith(".0"))
                return version;
            return version.Substring(0, version.Length - 2);
        }
    }
}
