/*
 * Turns a dictionary of ActionParameters-to-double settings into typed fields that can be read
 * directly. The constructor only stores the dictionary through the base class, and every field
 * stays at its default until Build runs, so callers write new ActionParametersHelper(pars).Build()
 * before reading anything. Build fills the flags through GetBool and the paired Left/Right keys
 * through GetRange. It fills the four PossibleBetAmount ranges by hand from their Left key alone.
 * A null flag or null range records that the setting was absent from the dictionary, which is
 * distinct from false or from a configured range.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Uses ActionParameters as the key type, so GetBool, GetRange and GetDouble look up that
	/// enum's keys in the Pars dictionary.
	/// </summary>
	public class ActionParametersHelper : EnumParametersHelper<ActionParameters>
	{
		/// <summary>
		/// Each nullable flag is null when its key is absent, true when the stored value is almost
		/// 1, and false for any other stored value, such as 0 or 2.
		/// </summary>
		public bool? IsFirstNonFoldActionOnStreet;
		public bool? IsLastNonFoldActionOnStreet;
		public bool? IsInPositionToEveryone;
		public bool? IsFirstPlayersActionOnStreet;
		public bool? IsLastPlayersActionOnStreet;
		public bool? IsHeroByNickname;
		public bool? OnlyAllin;
		public bool? ExcludeAllin;
		public bool? IsReg;
		public bool? IsFish;
		public bool? IsFishOrAtLeast2RegsLeft;
		public bool? IsRaisePossible;
		public bool? IsHeroLeftInHand;
		public bool? IsNotHeroByNickname;
		public bool? IsCallAllinPossible;
		public bool? IsCallNotAllinPossible;
		public bool? IsRaiseNotAllinPossible;
		public bool? IsOutOfPositionToEveryone;
		public bool? IsFirstRaiseOnStreet;
		public bool? IsInPositionPostflopToAllVpiped;
		public bool? IsOutOfPositionPostflopToAllVpiped;
		public bool? IsFirstRaiseOnStreetPossible;
		/// <summary>
		/// A plain bool that is never null: it is true when any of the three reg/fish keys is
		/// present, whatever their values.
		/// </summary>
		public bool ContainsRegFishPars;
		/// <summary>
		/// Each Range is null when neither its Left key nor its Right key is present. Otherwise a
		/// missing Left becomes 0 and a missing Right becomes positive infinity.
		/// </summary>
		public Range AmountInBBRange;
		public Range AmountToPotRange;
		public Range AmountToInitialPotRange;
		public Range AmountInMRange;
		public Range AmountToPrevActionRange;
		public Range PotBeforeActionRange;
		public Range StacksizeToInitPotRange;
		public Range StacksizeInBBRange;
		public Range StacksizeInMRange;
		public Range EffStacksizeInBBRange;
		public Range EffStacksizeInMRange;
		public Range EffStacksizeToInitPotRange;
		public Range EffStacksizeToPrevActionRange;
		public Range EffStacksizeToPotRange;
		public Range EffStacksizeAmongVpipedInBBRange;
		public Range EffStacksizeAmongVpipedInMRange;
		public Range PossibleCallRangeInBBRange;
		public Range PossibleRaiseRangeInBBRange;
		/// <summary>
		/// Unlike the neighbouring ranges, the PossibleBetAmount ranges are never null, and no
		/// upper bound is read from the dictionary.
		/// </summary>
		public Range PossibleBetAmountInBBRange;
		public Range PossibleCallRangeInMRange;
		public Range PossibleRaiseRangeInMRange;
		public Range PossibleBetAmountInMRange;
		public Range PossibleCallRangeToPotRange;
		public Range PossibleRaiseRangeToPotRange;
		public Range PossibleBetAmountToPotRange;
		public Range PossibleCallRangeToInitialPotRange;
		/// <summary>
		/// Named in a different order from its siblings, but filled the same way from the
		/// PossibleRaiseRangeToInitialPot keys.
		/// </summary>
		public Range RangePossibleRaiseRangeToInitialPot;
		public Range PossibleBetAmountToInitialPotRange;
		public Range PossibleCallRangeToPrevActionRange;
		public Range PossibleRaiseRangeToPrevActionRange;
		public Range PossibleBetAmountToPrevActionRange;
		public Range BetSizeToEffStackRange;
		public Range PossibleCallRangeToEffStacksizeRange;
		public Range PossibleRaiseRangeToEffStacksizeRange;
		/// <summary>
		/// Range over the count of players left in the hand; like the other paired ranges, it is
		/// null when neither bound key is set.
		/// </summary>
		public Range PlayersLeftInHandRange;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionParametersHelper(Dictionary<ActionParameters, double> pars) : base(pars)
		{
		}

		/// <summary>
		/// Reads every setting from Pars and stores the results in fields. Pars is the dictionary
		/// passed in, not a copy, so calling Build again recomputes all fields from that
		/// dictionary's current contents.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionParametersHelper Build()
		{
			// The flags are read in a different order than they are declared, which is harmless
			// because each read is independent.
			IsFirstNonFoldActionOnStreet = GetBool(ActionParameters.IsFirstNonFoldActionOnStreet);
			IsLastNonFoldActionOnStreet = GetBool(ActionParameters.IsLastNonFoldActionOnStreet);
			IsFirstPlayersActionOnStreet = GetBool(ActionParameters.IsFirstPlayersActionOnStreet);
			IsLastPlayersActionOnStreet = GetBool(ActionParameters.IsLastPlayersActionOnStreet);
			IsHeroByNickname = GetBool(ActionParameters.IsHeroByNickname);
			OnlyAllin = GetBool(ActionParameters.OnlyAllin);
			ExcludeAllin = GetBool(ActionParameters.ExcludeAllin);
			IsReg = GetBool(ActionParameters.IsReg);
			IsFish = GetBool(ActionParameters.IsFish);
			IsFishOrAtLeast2RegsLeft = GetBool(ActionParameters.IsFishOrAtLeast2RegsLeft);
			IsRaisePossible = GetBool(ActionParameters.IsRaisePossible);
			IsHeroLeftInHand = GetBool(ActionParameters.IsHeroLeftInHand);
			IsNotHeroByNickname = GetBool(ActionParameters.IsNotHeroByNickname);
			IsCallAllinPossible = GetBool(ActionParameters.IsCallAllinPossible);
			IsCallNotAllinPossible = GetBool(ActionParameters.IsCallNotAllinPossible);
			IsRaiseNotAllinPossible = GetBool(ActionParameters.IsRaiseNotAllinPossible);
			IsOutOfPositionToEveryone = GetBool(ActionParameters.IsOutOfPositionToEveryone);
			IsFirstRaiseOnStreet = GetBool(ActionParameters.IsFirstRaiseOnStreet);
			IsInPositionToEveryone = GetBool(ActionParameters.IsInPositionToEveryone);
			IsInPositionPostflopToAllVpiped = GetBool(ActionParameters.IsInPositionPostflopToAllVpiped);
			IsOutOfPositionPostflopToAllVpiped = GetBool(ActionParameters.IsOutOfPositionPostflopToAllVpiped);
			IsFirstRaiseOnStreetPossible = GetBool(ActionParameters.IsFirstRaiseOnStreetPossible);

			// Tests whether a key is present, not its stored value, so an IsReg stored as 0 still
			// makes this true even though IsReg itself becomes false.
			ContainsRegFishPars = Pars.ContainsKey(ActionParameters.IsReg) || Pars.ContainsKey(ActionParameters.IsFish) || Pars.ContainsKey(ActionParameters.IsFishOrAtLeast2RegsLeft);
			// For example, only AmountInBBLeft = 2.5 gives Range(2.5, +inf), only AmountInBBRight
			// = 10 gives Range(0, 10), and neither key gives null.
			AmountInBBRange = GetRange(ActionParameters.AmountInBBLeft, ActionParameters.AmountInBBRight);
			AmountToPotRange = GetRange(ActionParameters.AmountToPotLeft, ActionParameters.AmountToPotRight);
			AmountToInitialPotRange = GetRange(ActionParameters.AmountToInitialPotLeft, ActionParameters.AmountToInitialPotRight);
			AmountInMRange = GetRange(ActionParameters.AmountInMLeft, ActionParameters.AmountInMRight);
			AmountToPrevActionRange = GetRange(ActionParameters.AmountToPrevActionLeft, ActionParameters.AmountToPrevActionRight);
			PotBeforeActionRange = GetRange(ActionParameters.PotBeforeActionLeft, ActionParameters.PotBeforeActionRight);
			StacksizeToInitPotRange = GetRange(ActionParameters.StacksizeToInitPotLeft, ActionParameters.StacksizeToInitPotRight);
			StacksizeInBBRange = GetRange(ActionParameters.StacksizeInBBLeft, ActionParameters.StacksizeInBBRight);
			StacksizeInMRange = GetRange(ActionParameters.StacksizeInMLeft, ActionParameters.StacksizeInMRight);
			EffStacksizeInBBRange = GetRange(ActionParameters.EffStacksizeInBBLeft, ActionParameters.EffStacksizeInBBRight);
			EffStacksizeInMRange = GetRange(ActionParameters.EffStacksizeInMLeft, ActionParameters.EffStacksizeInMRight);
			EffStacksizeToInitPotRange = GetRange(ActionParameters.EffStacksizeToInitPotLeft, ActionParameters.EffStacksizeToInitPotRight);
			EffStacksizeToPrevActionRange = GetRange(ActionParameters.EffStacksizeToPrevActionLeft, ActionParameters.EffStacksizeToPrevActionRight);
			EffStacksizeToPotRange = GetRange(ActionParameters.EffStacksizeToPotLeft, ActionParameters.EffStacksizeToPotRight);
			EffStacksizeAmongVpipedInBBRange = GetRange(ActionParameters.EffStacksizeAmongVpipedInBBLeft, ActionParameters.EffStacksizeAmongVpipedInBBRight);
			EffStacksizeAmongVpipedInMRange = GetRange(ActionParameters.EffStacksizeAmongVpipedInMLeft, ActionParameters.EffStacksizeAmongVpipedInMRight);
			PossibleCallRangeInBBRange = GetRange(ActionParameters.PossibleCallRangeInBBLeft, ActionParameters.PossibleCallRangeInBBRight);
			PossibleRaiseRangeInBBRange = GetRange(ActionParameters.PossibleRaiseRangeInBBLeft, ActionParameters.PossibleRaiseRangeInBBRight);
			// Built directly instead of through GetRange. With no PossibleBetAmountInBBLeft key
			// this is Range(0, +inf), a Left of 4 gives Range(4, +inf), and no Right key is
			// consulted.
			PossibleBetAmountInBBRange = new Range(GetDouble(ActionParameters.PossibleBetAmountInBBLeft) ?? 0, double.PositiveInfinity);
			PossibleCallRangeInMRange = GetRange(ActionParameters.PossibleCallRangeInMLeft, ActionParameters.PossibleCallRangeInMRight);
			PossibleRaiseRangeInMRange = GetRange(ActionParameters.PossibleRaiseRangeInMLeft, ActionParameters.PossibleRaiseRangeInMRight);
			PossibleBetAmountInMRange = new Range(GetDouble(ActionParameters.PossibleBetAmountInMLeft) ?? 0, double.PositiveInfinity);
			PossibleCallRangeToPotRange = GetRange(ActionParameters.PossibleCallRangeToPotLeft, ActionParameters.PossibleCallRangeToPotRight);
			PossibleRaiseRangeToPotRange = GetRange(ActionParameters.PossibleRaiseRangeToPotLeft, ActionParameters.PossibleRaiseRangeToPotRight);
			PossibleBetAmountToPotRange = new Range(GetDouble(ActionParameters.PossibleBetAmountToPotLeft) ?? 0, double.PositiveInfinity);
			PossibleCallRangeToInitialPotRange = GetRange(ActionParameters.PossibleCallRangeToInitialPotLeft, ActionParameters.PossibleCallRangeToInitialPotRight);
			RangePossibleRaiseRangeToInitialPot = GetRange(ActionParameters.PossibleRaiseRangeToInitialPotLeft, ActionParameters.PossibleRaiseRangeToInitialPotRight);
			PossibleBetAmountToInitialPotRange = new Range(GetDouble(ActionParameters.PossibleBetAmountToInitialPotLeft) ?? 0, double.PositiveInfinity);
			PossibleCallRangeToPrevActionRange = GetRange(ActionParameters.PossibleCallRangeToPrevActionLeft, ActionParameters.PossibleCallRangeToPrevActionRight);
			PossibleRaiseRangeToPrevActionRange = GetRange(ActionParameters.PossibleRaiseRangeToPrevActionLeft, ActionParameters.PossibleRaiseRangeToPrevActionRight);
			PossibleBetAmountToPrevActionRange = new Range(GetDouble(ActionParameters.PossibleBetAmountToPrevActionLeft) ?? 0, double.PositiveInfinity);
			BetSizeToEffStackRange = GetRange(ActionParameters.BetSizeToEffStackLeft, ActionParameters.BetSizeToEffStackRight);
			PossibleCallRangeToEffStacksizeRange = GetRange(ActionParameters.PossibleCallRangeToEffStacksizeLeft, ActionParameters.PossibleCallRangeToEffStacksizeRight);
			PossibleRaiseRangeToEffStacksizeRange = GetRange(ActionParameters.PossibleRaiseRangeToEffStacksizeLeft, ActionParameters.PossibleRaiseRangeToEffStacksizeRight);
			PlayersLeftInHandRange = GetRange(ActionParameters.PlayersLeftInHandLeft, ActionParameters.PlayersLeftInHandRight);
			// Returns the same instance so that construction and Build can be written as one
			// expression.
			return this;
		}
	}
}
