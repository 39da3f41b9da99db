/*
 * Unit tests for the shared Common helpers: date-range intersection, key comparers, the XML round
 * trip of a serializable dictionary, the delayed subscriber, the null choice label, the view model
 * factory and zip extraction. Each test builds its own inputs, calls one helper and asserts on the
 * result. The delayed-subscriber test waits on the real clock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Common;
using Xunit;

namespace ZenreVex.Tests.Common
{
    public class CommonTests
    {
        [Fact]
        public void DateRangeIntersectsOverlapsContainmentAndTouchingEnds()
        {
            var range = new DateRange(new DateTime(2020, 1, 10), new DateTime(2020, 1, 20));

            // The first span ends exactly where the range starts and still intersects, so touching
            // ends count. A span from 21 to 30 January starts a day after the range and does not
            // intersect.
            Assert.True(range.Intersects(new DateTime(2020, 1, 1), new DateTime(2020, 1, 10)));
            Assert.True(range.Intersects(new DateTime(2020, 1, 1), new DateTime(2020, 2, 1)));
            Assert.True(range.Intersects(new DateTime(2020, 1, 12), new DateTime(2020, 1, 13)));
            Assert.False(range.Intersects(new DateTime(2020, 1, 21), new DateTime(2020, 1, 30)));
        }

        [Fact]
        public void ComparersOrderByKeyAscendingAndDescending()
        {
            var words = new List<string> { "ccc", "a", "bb" };

            // Both comparers sort by the key the selector returns, here the string length. Lengths
            // 3, 1, 2 sort to 1, 2, 3 ascending and to 3, 2, 1 descending.
            words.Sort(new ComparerBy<string, int>(x => x.Length, Comparer<int>.Default));
            Assert.Equal(new[] { "a", "bb", "ccc" }, words);

            words.Sort(new ComparerByDesc<string, int>(x => x.Length, Comparer<int>.Default));
            Assert.Equal(new[] { "ccc", "bb", "a" }, words);
        }

        [Fact]
        public void SerializableDictionaryRoundTripsThroughXml()
        {
            var dictionary = new SerializableDictionary<string, int> { ["one"] = 1, ["two"] = 2 };
            var serializer = new XmlSerializer(typeof(SerializableDictionary<string, int>));
            var writer = new StringWriter();
            serializer.Serialize(writer, dictionary);

            var read = (SerializableDictionary<string, int>)serializer.Deserialize(new StringReader(writer.ToString()));

            // Both sides are ordered by key, so the check does not depend on how either dictionary
            // enumerates.
            Assert.Equal(dictionary.OrderBy(x => x.Key), read.OrderBy(x => x.Key));
        }

        [Fact]
        public void DelayedSubscriberRunsOnceWithTheLastEventAfterItsDelay()
        {
            var received = new List<int>();
            // IntervalMs of 100 is the delay. Two events sent back to back must produce no call at
            // first, then exactly one call with the later value, 2.
            var subscriber = new DelayedSubscriber<int>(x => { lock (received) received.Add(x); }) { IntervalMs = 100 };

            subscriber.OnEvent(1);
            subscriber.OnEvent(2);
            Assert.Empty(received);
            // 600 ms is six times the interval, which leaves room for timer slack before the
            // single call is checked.
            Thread.Sleep(600);

            Assert.Equal(new[] { 2 }, received);
        }

        [Fact]
        public void NullHelperGivesTheEmptyChoiceLabel()
        {
            Assert.Equal("(None)", NullHelper.NullComboStringValue);
        }

        private class Model { public string Name; }

        /// <summary>
        /// Builds Title from the prefix and the model's Name, so the parameter passed through the
        /// factory shows up in one field.
        /// </summary>
        private class ModelViewModel : ViewModelBase<Model>
        {
            public string Title;
            public ModelViewModel(Model model, string prefix) : base(model) { Title = prefix + model.Name; }
        }

        [Fact]
        public void ViewModelFactoryBuildsWithTheRegisteredConstructor()
        {
            // Registers a builder for Model with a string parameter. GetViewModel below passes
            // "vm-" to it, so Title becomes "vm-x".
            ViewModelFactory.RegisterViewModel<Model, string>((m, p) => new ModelViewModel(m, p));

            var viewModel = (ModelViewModel)ViewModelFactory.GetViewModel(new Model { Name = "x" }, "vm-");

            Assert.Equal("vm-x", viewModel.Title);
        }

        [Fact]
        public void ZipHelperExtractsIntoANewFolderOverwritingFiles()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            var zipPath = Path.Combine(dir, "a.zip");
            // The archive holds one entry, sub/file.txt, containing "content". The using blocks
            // close the writer and the archive before Extract opens it.
            using (var zip = ZipFile.Open(zipPath, ZipArchiveMode.Create))
            using (var entry = new StreamWriter(zip.CreateEntry("sub/file.txt").Open()))
                entry.Write("content");
            var target = Path.Combine(dir, "out");
            // A file containing "old" already sits where the entry extracts to, so the assert
            // shows that Extract overwrites it.
            Directory.CreateDirectory(Path.Combine(target, "sub"));
            File.WriteAllText(Path.Combine(target, "sub", "file.txt"), "old");

            ZipHelper.Extract(zipPath, target);

            Assert.Equal("content", File.ReadAllText(Path.Combine(target, "sub", "file.txt")));
        }
    }
}
