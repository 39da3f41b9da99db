/*
 * Checks that the subfilter cache and the graph builder place each preflop filter under the
 * filters it refines. A child that goes on past its parent's action lands on the hit branch, and
 * one that only narrows the same action lands on the other branch. Three small helpers build
 * one-street filters from player and villain actions. The worker half runs a synchronous and a
 * threaded summing worker over number ranges and logs every observer callback in order, pinning
 * the sequence of preview, start, item, stop and completion events.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Tests.Import
{
    /// <summary>
    /// The graph of filters the build checks (subfilters under their parents, on the hit
    /// branch when they go on past the parent's action) and the worker loops' events.
    /// </summary>
    public class FiltersGraphAndWorkersTests
    {
        private static Filter Preflop(int id, params ActionInFilter[] actions) => new Filter
        {
            Id = id,
            Name = "F" + id,
            Streets = new List<StreetFilterOptions> { new StreetFilterOptions { Street = Streets.Preflop, ActionRows = new List<ActionRow> { new ActionRow { Actions = actions.ToList() } } } }
        };

        /// <summary>
        /// Each parameter given is mapped to the value 1, and the true flag marks the action as the
        /// player's own; Villain passes false and no parameters.
        /// </summary>
        private static ActionInFilter Player(ActionTypes type, params ActionParameters[] pars) => new ActionInFilter(type, true, pars.ToDictionary(x => x, x => 1d));

        private static ActionInFilter Villain(ActionTypes type) => new ActionInFilter(type, false);

        [Fact]
        public void SubfiltersGoUnderTheirParents()
        {
            Filter raise = Preflop(1, Player(ActionTypes.Raise));
            Filter raiseCallThreeBet = Preflop(2, Player(ActionTypes.Raise), Villain(ActionTypes.Raise), Player(ActionTypes.Call));
            // This is the same single raise as F1 plus a parameter, so it narrows F1 without going
            // past it: a subfilter that does not need the hit case.
            Filter firstRaise = Preflop(3, Player(ActionTypes.Raise, ActionParameters.IsFirstRaiseOnStreet));
            Filter callRaise = Preflop(4, Villain(ActionTypes.Raise), Player(ActionTypes.Call));
            // The list puts the parents last and callRaise before raise, so the root order
            // asserted below is not simply the input order.
            var filters = new List<Filter> { raiseCallThreeBet, callRaise, firstRaise, raise };

            var cache = new SubfiltersCache(filters);
            Assert.True(cache.IsSubFilter(raiseCallThreeBet, raise, out bool requiresHitCase) && requiresHitCase);
            Assert.True(cache.IsSubFilter(firstRaise, raise) && !cache.RequiresHitCase(firstRaise, raise));
            Assert.False(cache.IsSubFilter(raise, firstRaise));
            // callRaise starts with a villain raise, not the player's raise, so it does not refine
            // F1 even though it also holds a player call.
            Assert.False(cache.IsSubFilter(callRaise, raise));
            // F1 has two children (F2 and F3) and no parent; F3 has the one parent F1.
            Assert.Equal((2, 0, 1), (cache.ChildFiltersCount(raise), cache.ParentFiltersCount(raise), cache.ParentFiltersCount(firstRaise)));

            FiltersGraph graph = new FiltersGraphBuilder(filters).BuildGraph();
            Assert.Equal(4, graph.FiltersCount);
            Assert.Equal(new[] { raise, callRaise }, graph.RootNodes.Select(x => x.Filter));
            FiltersGraphNode root = graph.RootNodes[0];
            // F2 goes on past F1's raise and sits in ChildNodesCase; F3 only narrows that raise
            // and sits in ChildNodesOpp.
            Assert.Equal(raiseCallThreeBet, Assert.Single(root.ChildNodesCase).Filter);
            Assert.Equal(firstRaise, Assert.Single(root.ChildNodesOpp).Filter);
            // FindNode looks up the Name set in Preflop, so "F3" is firstRaise, found under the
            // root.
            Assert.Same(root, root.FindNode("F3").ParentNode);
        }

        private class Summing : EnumerationWorker<int>
        {
            public int Sum;
            public int StopAfter = int.MaxValue;

            public Summing(IEnumerable<int> items) : base(items.GetEnumerator()) { }

            public override void Handle(int item)
            {
                lock (this)
                    Sum += item;
                // StopAfter counts down once per item, and reaching zero calls Stop from inside
                // Handle; the log test below shows the stop takes effect before the next item.
                if (--StopAfter == 0)
                    Stop();
            }
        }

        private class SummingThreaded : EnumerationWorkerThreaded<int>
        {
            public int Sum;

            public SummingThreaded(IEnumerable<int> items) : base(items.GetEnumerator(), 3) { }

            public override void Handle(int item)
            {
                // The lock keeps the += from losing updates if Handle runs on several threads at
                // once.
                lock (this)
                    Sum += item;
            }
        }

        private class Events : IEnumerationWorkerObserver<int>
        {
            public readonly List<string> Log = new List<string>();
            public readonly System.Threading.ManualResetEventSlim Done = new System.Threading.ManualResetEventSlim();
            public void OnPreviewStarted() => Add("preview started");
            public void OnStarted() => Add("started");
            public void OnPreviewStopped() => Add("preview stopped");
            public void OnStopped() => Add("stopped");
            public void OnCompleted() { Add("completed"); Done.Set(); }
            public void OnItemHandled(int item) => Add("item");
            /// <summary>
            /// Locking the log keeps entries from being lost when callbacks arrive from the
            /// threaded worker.
            /// </summary>
            private void Add(string e) { lock (Log) Log.Add(e); }
        }

        [Fact]
        public void WorkersReportStartedCompletedAndStopped()
        {
            var events = new Events();
            var worker = new Summing(Enumerable.Range(1, 3)) { EnumerationWorkerObserver = events };
            var completed = 0;
            worker.Completed += _ => completed++;
            worker.Start();
            // Start returns only after the synchronous worker has handled every item: 1+2+3 = 6,
            // with exactly one Completed event.
            Assert.Equal((6, 1), (worker.Sum, completed));
            Assert.Equal(new[] { "preview started", "preview started", "started", "item", "item", "item", "completed" }, events.Log);

            events = new Events();
            worker = new Summing(Enumerable.Range(1, 10)) { EnumerationWorkerObserver = events, StopAfter = 2 };
            worker.Start();
            Assert.Equal(3, worker.Sum);
            // After the two preview-started entries and started are skipped, the log reads: item
            // 1, then Stop during item 2 logs preview stopped before that item's entry, then
            // stopped. No completed follows, and Sum is 1+2 = 3.
            Assert.Equal(new[] { "item", "preview stopped", "item", "stopped" }, events.Log.Skip(3));
            Assert.False(worker.IsStopping);

            events = new Events();
            var threaded = new SummingThreaded(Enumerable.Range(1, 100)) { EnumerationWorkerObserver = events };
            threaded.Start();
            // The threaded worker's Start may return before the work ends, so the test waits up to
            // ten seconds for OnCompleted; 1..100 sums to 5050.
            Assert.True(events.Done.Wait(10000));
            Assert.Equal(5050, threaded.Sum);
            Assert.Equal("preview started", events.Log[0]);
            Assert.Contains("started", events.Log);
            Assert.Equal(100, events.Log.Count(x => x == "item"));
            Assert.Equal(1, events.Log.Count(x => x == "completed"));
        }
    }
}
