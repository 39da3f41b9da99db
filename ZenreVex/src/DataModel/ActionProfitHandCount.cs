/*
 * Accumulates a profit total and hand count; each Increment returns the same instance so calls can
 * chain.
 */
namespace ZenreVex.DataModel
{
	using System.Runtime.CompilerServices;

	public class ActionProfitHandCount
	{
		public double TotalActionProfit;
		public int HandsCount;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionProfitHandCount Increment(double actionProfit)
		{
			this.TotalActionProfit += actionProfit;

			this.HandsCount++;
			return this;
		}

		public double ActionProfitAverage
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// With zero hands this yields NaN or infinity rather than throwing, because the
				// division is done in doubles.
				return this.TotalActionProfit / HandsCount;
			}
		}
	}
}
