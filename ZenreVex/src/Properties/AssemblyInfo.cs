using System.Reflection;

// The program's version: VersionProvider reads it (as the product version of the executable) to
// check it against the newest version the server names, and telemetry reports it.
[assembly: AssemblyVersion("3.1.17.0")]
[assembly: AssemblyFileVersion("3.1.17.0")]
[assembly: AssemblyInformationalVersion("3.1.17.0")]
