/*
 * Tests ExpressionHelper, which evaluates stat formulas against a fixed PsdStatMap, and
 * HandStrengthExpressionHelper, which evaluates boolean text and caches the results. Evaluate
 * wraps a formula and returns the raw result, which is null when the formula cannot be evaluated.
 */
using System.Collections.Generic;
using Xunit;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.Tests.Core
{
    /// <summary>
    /// Stat formulas over a player's stats, and hand-strength expressions.
    /// </summary>
    [Collection("CoreState")]
    public class ExpressionTests
    {
        /// <summary>
        /// Filter 5 has 3 cases out of 12 opportunities, and filter 7 has 1 out of 4.
        /// </summary>
        private static readonly PsdStatMap Stats = new PsdStatMap
        {
            Data = new Dictionary<int, StatData>
            {
                [5] = new StatData { Cases = 3, Opportunities = 12, VsHeroCases = 2, WonHandCases = 1 },
                [7] = new StatData { Cases = 1, Opportunities = 4 },
            },
        };

        private static object Evaluate(string formula) => ExpressionHelper.TryEvaluate(new StatisticalExpression { Value = formula }, Stats);

        [Fact]
        public void FormulaReadsValueCasesAndOppsOfEachFilter()
        {
            // value(5) is 3 out of 12 as a percentage, 25, and opps(7) is 4, so the sum is 29.
            Assert.Equal(29.0, System.Convert.ToDouble(Evaluate("value(5) + opps(7)")));
            // Function names ignore case: 3 * 100 + 2 * 10 + 1 gives 321.
            Assert.Equal(321, System.Convert.ToInt32(Evaluate("Cases(5) * 100 + VsHeroCases(5) * 10 + wonhandcases(5)")));
            // opps(5) is 12, which is above 10, so the if yields value(5), 25.
            Assert.Equal(25.0, System.Convert.ToDouble(Evaluate("if(opps(5) > 10, value(5), 0)")));
        }

        [Fact]
        public void MissingStatCountsZeroOnlyForAnExistingFilter()
        {
            // The filter exists only in memory. Registrations makes it known to the evaluator for
            // the using block.
            var filters = new Repository<Filter>("no such folder");
            filters.AddObject(new Filter { Id = 9, Name = "known" });
            using (new CoreHands.Registrations().Add(filters))
            {
                Assert.Equal(0, System.Convert.ToInt32(Evaluate("cases(9)")));
                // A filter that is unknown and has no stats gives null instead of zero.
                Assert.Null(Evaluate("cases(10)"));
            }
        }

        [Fact]
        public void FormulaThatCannotBeReadGivesNull()
        {
            // An unknown function, a non-literal argument and a trailing operator all give null.
            Assert.Null(Evaluate("unknown(5)"));
            Assert.Null(Evaluate("value(2+3)"));
            Assert.Null(Evaluate("value(5) +"));
        }

        [Fact]
        public void HandStrengthExpressionsAreEvaluatedOnceAndKeptByTheirText()
        {
            Assert.True(HandStrengthExpressionHelper.Evaluate("true"));
            Assert.False(HandStrengthExpressionHelper.Evaluate("false"));

            Assert.True(HandStrengthExpressionHelper.Evaluate("True OR False"));
            // The result is stored under its exact text.
            Assert.True(HandStrengthExpressionHelper.ShortCache["True OR False"]);

            const string longExpression = "(true and false) or (false and true)";
            Assert.False(HandStrengthExpressionHelper.Evaluate(longExpression));
            // The longer text is cached in LongCache only.
            Assert.False(HandStrengthExpressionHelper.LongCache[longExpression]);
            Assert.False(HandStrengthExpressionHelper.ShortCache.ContainsKey(longExpression));
        }
    }
}
