using System.Collections.Generic;
using Xunit;
using Xunit.Abstractions;
using ZenreVex.Model;
namespace ZenreVex.Tests.Core
{
    public class Dbg
    {
        private readonly ITestOutputHelper o; public Dbg(ITestOutputHelper o) { this.o = o; }
        [Fact]
        public void D()
        {
            var first = new DisplayOptions { FiltersToHit = { 1, 2 }, IsIncludingFiltersOR = true };
            var r = new KellermanSoftware.CompareNetObjects.CompareLogic(new KellermanSoftware.CompareNetObjects.ComparisonConfig()
            {
                MembersToIgnore = new List<string>() { nameof(DisplayOptions.IsIncludingFiltersOR), nameof(DisplayOptions.IsExcludingFiltersOR)},
                CompareStaticProperties = false, CompareStaticFields = false, MaxDifferences = 10
            }).Compare(first, new DisplayOptions { FiltersToHit = { 1, 2 } });
            o.WriteLine(r.DifferencesString);
            var r2 = new KellermanSoftware.CompareNetObjects.CompareLogic().Compare(new DisplayOptions(), new DisplayOptions());
            o.WriteLine("plain: " + r2.DifferencesString);
        }
    }
}
