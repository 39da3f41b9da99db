/*
 * Base for helpers that read typed settings from an enum-keyed dictionary of doubles, returning
 * null for absent keys.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	public class EnumParametersHelper<T>
	{
		protected readonly Dictionary<T, double> Pars;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public EnumParametersHelper(Dictionary<T, double> pars)
		{
			Pars = pars;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected bool? GetBool(T par)
		{
			// Any present value other than almost 1 reads as false, not null.
			if (Pars.TryGetValue(par, out var value)) return value.IsAlmostEqual(1);

			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected Range GetRange(T parLeft, T parRight)
		{
			// Null only when both bounds are missing; a single missing bound defaults to 0 or to
			// positive infinity.
			if (!Pars.ContainsKey(parLeft) && !Pars.ContainsKey(parRight)) return null;

			return new Range(GetDouble(parLeft) ?? 0, GetDouble(parRight) ?? double.PositiveInfinity);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected double? GetDouble(T par)
		{
			if (Pars.TryGetValue(par, out var value)) return value;

			return null;
		}
	}
}
