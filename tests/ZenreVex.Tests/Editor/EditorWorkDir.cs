using System;
using System.IO;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Tests.Core;

namespace ZenreVex.Tests.Editor
{
    /// <summary>
    /// Saved filters and filter groups of one test: repositories over a temporary folder,
    /// registered as the program's own while the test runs.
    /// </summary>
    internal sealed class EditorWorkDir : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "zx-editor-" + Guid.NewGuid().ToString("N"));
        private readonly CoreHands.Registrations _registrations = new CoreHands.Registrations();

        public EditorWorkDir()
        {
            Directory.CreateDirectory(_dir);
            Filters = new Repository<Filter>(Path.Combine(_dir, "Filters"));
            _registrations.Add(Filters).Add(new Repository<FilterGroup>(Path.Combine(_dir, "Groups")));
        }

        public Repository<Filter> Filters { get; }

        public Filter AddFilter(int id, string name)
        {
            var filter = new Filter { Id = id, Name = name };
            Filters.AddObject(filter);
            return filter;
        }

        public void Dispose()
        {
            _registrations.Dispose();
            Directory.Delete(_dir, true);
        }
    }
}
