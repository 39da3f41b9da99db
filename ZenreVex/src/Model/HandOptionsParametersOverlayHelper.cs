/*
 * Reads hand-level settings keyed by HandOptionParameters into typed fields, following the same
 * pattern as the action helper: construct it with the dictionary, then call Build before reading
 * any field.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
	public class HandOptionsParametersOverlayHelper : EnumParametersHelper<HandOptionParameters>
	{
		public Range BigBlindRange;
		public bool? HeroOnBB;
		public bool? HeroOnSB;
		public bool? HeroOnSbOrBB;
		public Range ChipsumRange;
		public Range PlayersInHandRange;
		public bool? IsZoom;
		public Range AnteRange;
		public bool? IsFishOnBB;
		public bool? IsFishOnSB;
		public bool? IsFishOnSBorBB;
		public bool? IsRegsOnBlinds;
		public bool? IsSomebodyPostedBlindsOutOfQueue;
		public Range BBHiddenRange;
		public Range BuyInHiddenRange;
		/// <summary>
		/// Filled by Build from _playersPosition; it is null when no PlayersPosition key is set.
		/// </summary>
		public Positions? PlayersPosition;

		/// <summary>
		/// Recomputed from Pars on every read. The stored double is cast to Positions, which
		/// truncates toward zero, so 3.0 and 3.9 both give the enum value numbered 3.
		/// </summary>
		public Positions? _playersPosition
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (Pars.TryGetValue(HandOptionParameters.PlayersPosition, out var pos))
				{
					return (Positions) pos;
				}

				return null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public HandOptionsParametersOverlayHelper(Dictionary<HandOptionParameters, double> pars)
			: base(pars)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public HandOptionsParametersOverlayHelper Build()
		{
			BigBlindRange = GetRange(HandOptionParameters.BBLeft, HandOptionParameters.BBRight);
			HeroOnBB = GetBool(HandOptionParameters.HeroOnBb);
			HeroOnSB = GetBool(HandOptionParameters.HeroOnSB);
			HeroOnSbOrBB = GetBool(HandOptionParameters.HeroOnSBOrBB);
			ChipsumRange = GetRange(HandOptionParameters.ChipsumLeft, HandOptionParameters.ChipsumRight);
			PlayersInHandRange = GetRange(HandOptionParameters.PlayersInHandLeft, HandOptionParameters.PlayersInHandRight);
			IsZoom = GetBool(HandOptionParameters.IsZoom);
			AnteRange = GetRange(HandOptionParameters.AnteLeft, HandOptionParameters.AnteRight);
			IsFishOnBB = GetBool(HandOptionParameters.FishOnBB);
			IsFishOnSB = GetBool(HandOptionParameters.FishOnSB);
			IsFishOnSBorBB = GetBool(HandOptionParameters.FishOnSBorBB);
			IsRegsOnBlinds = GetBool(HandOptionParameters.RegsOnBlinds);
			IsSomebodyPostedBlindsOutOfQueue = GetBool(HandOptionParameters.SomebodyPostedBlindsOutOfQueue);
			// The hidden ranges are never null and always start at 0. Only the Right key is read,
			// so with no BBHiddenRight this is Range(0, +inf).
			BBHiddenRange = new Range(0, GetDouble(HandOptionParameters.BBHiddenRight) ?? double.PositiveInfinity);
			BuyInHiddenRange = new Range(0, GetDouble(HandOptionParameters.BuyInHiddenRight) ?? double.PositiveInfinity);
			// Copies the getter's current value, so later changes to the dictionary reach
			// PlayersPosition only through another Build call.
			PlayersPosition = _playersPosition;
			return this;
		}
	}
}
