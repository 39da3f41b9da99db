using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Common;
using Xunit;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Tests.Core
{
    /// <summary>
    /// Tests that change process-wide state (Workflow, LicenseProvider, the working directory,
    /// settings singletons) run one at a time, after the parallel ones.
    /// </summary>
    [CollectionDefinition("CoreState", DisableParallelization = true)]
    public class CoreStateCollection
    {
    }

    /// <summary>
    /// Hand histories in the PokerStars text format, read by the program's own parser.
    /// </summary>
    public static class CoreHands
    {
        /// <summary>
        /// Four players at a six-max $0.50/$1 table: Utg (CO) opens, Hero (BB) calls, check-raises
        /// the flop, bets turn and river and wins at showdown with AK against QQ.
        /// </summary>
        public const string Showdown = @"PokerStars Hand #200000000001:  Hold'em No Limit ($0.50/$1.00 USD) - 2020/01/31 20:05:00 ET
Table 'Alpha' 6-max Seat #1 is the button
Seat 1: Btn ($100 in chips)
Seat 2: Sb ($100 in chips)
Seat 3: Hero ($100 in chips)
Seat 4: Utg ($50 in chips)
Sb: posts small blind $0.50
Hero: posts big blind $1
*** HOLE CARDS ***
Dealt to Hero [Ah Kd]
Utg: raises $2 to $3
Btn: folds
Sb: folds
Hero: calls $2
*** FLOP *** [Ks 7h 2c]
Hero: checks
Utg: bets $4
Hero: raises $8 to $12
Utg: calls $8
*** TURN *** [Ks 7h 2c] [5d]
Hero: bets $20
Utg: calls $20
*** RIVER *** [Ks 7h 2c 5d] [9s]
Hero: bets $15
Utg: calls $15 and is all-in
*** SHOW DOWN ***
Hero: shows [Ah Kd] (a pair of Kings)
Utg: shows [Qc Qd] (a pair of Queens)
Hero collected $100.50 from pot
*** SUMMARY ***
Total pot $100.50 | Rake $0
Seat 3: Hero (big blind) showed [Ah Kd] and won ($100.50) with a pair of Kings";

        /// <summary>
        /// A heads-up hand of the given game line ("Hold'em Limit ($1/$2 USD)", "Tournament #..."),
        /// in which the small blind folds.
        /// </summary>
        public static Hand Walk(string game, double sb = 0.5, double bb = 1)
        {
            string A(double x) => x.ToString(CultureInfo.InvariantCulture);
            return Hand.FromHandHistory($@"PokerStars Hand #200000000002: {game} - 2020/01/31 20:05:00 ET
Table 'Beta' 2-max Seat #1 is the button
Seat 1: Vill ($100 in chips)
Seat 2: Hero ($100 in chips)
Vill: posts small blind ${A(sb)}
Hero: posts big blind ${A(bb)}
*** HOLE CARDS ***
Dealt to Hero [7c 2d]
Vill: folds
Uncalled bet (${A(bb - sb)}) returned to Hero
Hero collected ${A(2 * sb)} from pot
*** SUMMARY ***
Total pot ${A(2 * sb)} | Rake $0");
        }

        public static Hand ParseShowdown() => Hand.FromHandHistory(Showdown);

        /// <summary>
        /// A fresh folder whose subfolder becomes the working directory, with the program's executable
        /// there: the program's Windows paths (work\Config\...) then land in the fresh folder.
        /// Dispose restores the old directory.
        /// </summary>
        public sealed class TempWorkDir : IDisposable
        {
            private readonly string _old = Environment.CurrentDirectory;
            public readonly string Root = Path.Combine(Path.GetTempPath(), "zx-core-" + Guid.NewGuid().ToString("N"));

            public TempWorkDir()
            {
                Directory.CreateDirectory(Path.Combine(Root, "work"));
                Environment.CurrentDirectory = Path.Combine(Root, "work");
                TestHost.PlaceProgramExecutable();
            }

            public void Dispose()
            {
                Environment.CurrentDirectory = _old;
                Directory.Delete(Root, true);
            }
        }

        /// <summary>
        /// Registers services in Workflow for one test; Dispose puts back what was registered
        /// under those types before, so later tests find the registry as it was.
        /// </summary>
        public sealed class Registrations : IDisposable
        {
            private static readonly Dictionary<Type, object> Instances =
                (Dictionary<Type, object>)typeof(Workflow).GetField("Instances", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

            private readonly Dictionary<Type, (bool had, object instance)> _before = new Dictionary<Type, (bool, object)>();

            public Registrations Add<T>(T instance)
            {
                lock (Instances)
                {
                    if (!_before.ContainsKey(typeof(T)))
                        _before[typeof(T)] = (Instances.TryGetValue(typeof(T), out object old), old);
                }

                Workflow.RegisterInstance(instance);
                return this;
            }

            public void Dispose()
            {
                lock (Instances)
                {
                    foreach (var before in _before)
                    {
                        if (before.Value.had)
                            Instances[before.Key] = before.Value.instance;
                        else
                            Instances.Remove(before.Key);
                    }
                }
            }
        }
    }
}
