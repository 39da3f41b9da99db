using System;
using System.IO;

namespace ZenreVex.Tests.Config
{
    /// <summary>
    /// A fresh current directory for a test that saves files, inside a temporary root: the code's
    /// Windows paths (Config\X.cg) make names beside the current directory on Linux, so the test
    /// reads back by the same paths and the whole root is deleted afterwards.
    /// </summary>
    internal sealed class ConfigWorkDir : IDisposable
    {
        private readonly string _old = Environment.CurrentDirectory;
        private readonly string _root = Path.Combine(Path.GetTempPath(), "zx-config-" + Guid.NewGuid().ToString("N"));

        public ConfigWorkDir()
        {
            Directory.CreateDirectory(Path.Combine(_root, "work"));
            Environment.CurrentDirectory = Path.Combine(_root, "work");
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _old;
            Directory.Delete(_root, true);
        }
    }
}
