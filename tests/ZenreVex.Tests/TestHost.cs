using System;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.ApplicationInsights.Extensibility;
using Xunit;

// Many tests work in a current directory of their own, which is one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenreVex.Tests
{
    /// <summary>
    /// Prepares the test host the way the installed program finds its machine: telemetry is not
    /// sent anywhere, and the program's executable stands where VersionProvider reads its version.
    /// </summary>
    internal static class TestHost
    {
        [ModuleInitializer]
        internal static void Initialize()
        {
#pragma warning disable CS0618
            TelemetryConfiguration.Active.DisableTelemetry = true;
#pragma warning restore CS0618
            var dir = Path.Combine(Path.GetTempPath(), "zenrevex-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            PlaceProgramExecutable();
        }

        /// <summary>Puts the program's executable where VersionProvider reads its version: in the current directory.</summary>
        internal static void PlaceProgramExecutable()
        {
            try
            {
                _ = VersionProvider.VersionString;
            }
            catch (FileNotFoundException e)
            {
                // FileVersionInfo names the missing file in the message.
                File.Copy(typeof(VersionProvider).Assembly.Location, e.FileName ?? e.Message);
            }
        }
    }
}
