/*
 * Defines a protobuf-serialized condition on one poker action: its type, whether the player or a
 * villain takes it, allowed positions, an optional player id, numeric parameters keyed by
 * ActionParameters, and stat ranges. Overlaps compares two such conditions step by step and
 * returns false at the first mismatch. It reads parameter flags and ranges from OverlapHelper
 * rather than from Pars. So when both actions have parameters, PrepareToOverlapCheking must run on
 * both before Overlaps, since OverlapHelper is assigned nowhere else. The constructor sets the
 * all-positions, empty-collection defaults that IsDefault and the description code test for.
 */
using ZenreVex.Common;
using ZenreVex.Poker;
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace ZenreVex.Model
{
    [ProtoContract]
    public partial class ActionInFilter
    {
        /// <summary>
        /// Tags 1 to 7 identify each field in the serialized data, so changing a number breaks
        /// reading data stored with the old one.
        /// </summary>
        [ProtoMember(1)]
        public ActionTypes Type;

        /// <summary>
        /// Values are doubles; SetPar stores flag parameters as 1 or 0, and the mere presence of a
        /// key matters on its own, as ContainsFishRegPars shows.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<ActionParameters, double> Pars;

        [ProtoMember(3)]
        public bool IsPlayersAction;

        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it holds the enum's default
        /// value.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public Positions Positions;

        /// <summary>
        /// The description shows a range only when its FilterId passes
        /// IsValidEntityId&lt;Filter&gt;, but Overlaps returns false on any entry at all.
        /// </summary>
        [ProtoMember(5)]
        public List<FilterStatRange> StatRanges;

        /// <summary>
        /// Read only for the description footnote; Overlaps ignores it.
        /// </summary>
        [ProtoMember(6)]
        public bool IsStatRangesAppliedToLeftVillains;

        /// <summary>
        /// Zero means no player restriction: the description omits it, IsDefault requires it, and
        /// Overlaps skips the id check for it.
        /// </summary>
        [ProtoMember(7)]
        public int PlayerId;

        /// <summary>
        /// A given dictionary replaces the empty one and is held by reference, so later changes
        /// through either reference are shared. Positions starts with all ten flags set, which the
        /// rest of the class treats as no position restriction.
        /// </summary>
        public ActionInFilter(ActionTypes type, bool isPlayersAction, Dictionary<ActionParameters, double> pars = null)
        {
            Pars = new Dictionary<ActionParameters, double>();
            Positions = Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;
            StatRanges = new List<FilterStatRange>();

            Type = type;
            IsPlayersAction = isPlayersAction;

            if (pars != null)
            {
                Pars = pars;
            }
        }

        public static ActionInFilterBuilder Build() => new ActionInFilterBuilder();

        /// <summary>
        /// Has no storage of its own; setting true clears IsPlayersAction and setting false sets
        /// it.
        /// </summary>
        public bool IsVillainsAction
        {
            get => !IsPlayersAction;

            set => IsPlayersAction = !value;
        }

        public bool IsRaise { get => Type == ActionTypes.Raise; }

        /// <summary>
        /// Tests key presence only, so a flag stored as 0 still makes this true.
        /// </summary>
        public bool ContainsFishRegPars
        {
            get
            {
                return
                    Pars.ContainsKey(ActionParameters.IsFish) ||
                    Pars.ContainsKey(ActionParameters.IsReg) ||
                    Pars.ContainsKey(ActionParameters.IsFishOrAtLeast2RegsLeft);
            }
        }

        /// <summary>
        /// Starts with "Player " or "Villain " from IsPlayersAction, followed by the type's long
        /// abbreviation.
        /// </summary>
        public string GetTitle() => (IsPlayersAction ? "Player " : "Villain ") + Type.ToLongAbbrWithS();

        /// <summary>
        /// Type and IsPlayersAction don't count here. An action is default when it keeps the
        /// all-positions setting and has no parameters, stat ranges or player id.
        /// </summary>
        public bool IsDefault()
        {
            if (Positions == (Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB) && Pars.Count == 0 && StatRanges.Count == 0 && PlayerId == 0)
                return true;

            return false;
        }

        #region Parameters Overlap

        /// <summary>
        /// Null until PrepareToOverlapCheking runs; Overlaps reads it on both this and other.
        /// </summary>
        public ActionParametersHelper OverlapHelper { get; private set; }

        /// <summary>
        /// Builds a new helper from Pars as they stand at each call, and returns this so it can sit
        /// in a call chain.
        /// </summary>
        public ActionInFilter PrepareToOverlapCheking()
        {
            OverlapHelper = new ActionParametersHelper(Pars).Build();

            return this;
        }

        /// <summary>
        /// Reads as: every condition this action sets is also met by other, so it is not symmetric.
        /// Example: A has no Pars and B has IsFish. A.Overlaps(B) is true at the empty-Pars check,
        /// while B.Overlaps(A) is false because A has no parameters. Each check returns false at
        /// the first mismatch, and the method returns true only if all of them pass.
        /// </summary>
        public bool Overlaps(ActionInFilter other)
        {
            // Passed as the last argument to every range Overlaps call below, so all ranges are
            // compared with this same value.
            const double defaultEps = 0;

            if (Type != other.Type)
                return false;

            // Player and villain actions never overlap, even with identical parameters.
            if (IsPlayersAction != other.IsPlayersAction)
                return false;

            if (Positions.Overlaps(other.Positions) == false)
                return false;

            // A zero id here accepts any id on other, while a set id needs the same id on other.
            // Example: 5 against 0 fails, and 0 against 5 passes.
            if (PlayerId != 0 && PlayerId != other.PlayerId)
                return false;

            // Any stat range on this side ends the check with false, whatever other holds.
            if (StatRanges.Count > 0)
                return false;

            // With no parameters on this side nothing else is constrained, so it matches without
            // looking at other's parameters.
            if (Pars.Count == 0)
                return true;

            // This side has parameters but other has none, so other meets none of them.
            if (other.Pars.Count == 0)
                return false;

            // Unlike the flags that follow, this value has no null-skip, so both sides must agree
            // exactly.
            if (OverlapHelper.ContainsRegFishPars != other.OverlapHelper.ContainsRegFishPars)
                return false;

            // Each flag check from here on is skipped when this side's value is null. When it is
            // set, other must hold the identical value, so a null on other fails against a set
            // value here.
            if (OverlapHelper.IsFirstNonFoldActionOnStreet != null && other.OverlapHelper.IsFirstNonFoldActionOnStreet != OverlapHelper.IsFirstNonFoldActionOnStreet)
                return false;

            if (OverlapHelper.IsLastNonFoldActionOnStreet != null && other.OverlapHelper.IsLastNonFoldActionOnStreet != OverlapHelper.IsLastNonFoldActionOnStreet)
                return false;

            if (OverlapHelper.IsInPositionToEveryone != null && other.OverlapHelper.IsInPositionToEveryone != OverlapHelper.IsInPositionToEveryone)
                return false;

            if (OverlapHelper.IsFirstPlayersActionOnStreet != null && other.OverlapHelper.IsFirstPlayersActionOnStreet != OverlapHelper.IsFirstPlayersActionOnStreet)
                return false;

            if (OverlapHelper.IsLastPlayersActionOnStreet != null && other.OverlapHelper.IsLastPlayersActionOnStreet != OverlapHelper.IsLastPlayersActionOnStreet)
                return false;

            if (OverlapHelper.IsHeroByNickname != null && other.OverlapHelper.IsHeroByNickname != OverlapHelper.IsHeroByNickname)
                return false;

            if (OverlapHelper.OnlyAllin != null && other.OverlapHelper.OnlyAllin != OverlapHelper.OnlyAllin)
                return false;

            if (OverlapHelper.ExcludeAllin != null && other.OverlapHelper.ExcludeAllin != OverlapHelper.ExcludeAllin)
                return false;

            if (OverlapHelper.IsReg != null && other.OverlapHelper.IsReg != OverlapHelper.IsReg)
                return false;

            if (OverlapHelper.IsFish != null && other.OverlapHelper.IsFish != OverlapHelper.IsFish)
                return false;

            if (OverlapHelper.IsFishOrAtLeast2RegsLeft != null && other.OverlapHelper.IsFishOrAtLeast2RegsLeft != OverlapHelper.IsFishOrAtLeast2RegsLeft)
                return false;

            if (OverlapHelper.IsRaisePossible != null && other.OverlapHelper.IsRaisePossible != OverlapHelper.IsRaisePossible)
                return false;

            if (OverlapHelper.IsHeroLeftInHand != null && other.OverlapHelper.IsHeroLeftInHand != OverlapHelper.IsHeroLeftInHand)
                return false;

            if (OverlapHelper.IsNotHeroByNickname != null && other.OverlapHelper.IsNotHeroByNickname != OverlapHelper.IsNotHeroByNickname)
                return false;

            if (OverlapHelper.IsCallAllinPossible != null && other.OverlapHelper.IsCallAllinPossible != OverlapHelper.IsCallAllinPossible)
                return false;

            if (OverlapHelper.IsCallNotAllinPossible != null && other.OverlapHelper.IsCallNotAllinPossible != OverlapHelper.IsCallNotAllinPossible)
                return false;

            if (OverlapHelper.IsRaiseNotAllinPossible != null && other.OverlapHelper.IsRaiseNotAllinPossible != OverlapHelper.IsRaiseNotAllinPossible)
                return false;

            if (OverlapHelper.IsOutOfPositionToEveryone != null && other.OverlapHelper.IsOutOfPositionToEveryone != OverlapHelper.IsOutOfPositionToEveryone)
                return false;

            if (OverlapHelper.IsFirstRaiseOnStreet != null && other.OverlapHelper.IsFirstRaiseOnStreet != OverlapHelper.IsFirstRaiseOnStreet)
                return false;

            if (OverlapHelper.IsInPositionPostflopToAllVpiped != null && other.OverlapHelper.IsInPositionPostflopToAllVpiped != OverlapHelper.IsInPositionPostflopToAllVpiped)
                return false;

            if (OverlapHelper.IsOutOfPositionPostflopToAllVpiped != null && other.OverlapHelper.IsOutOfPositionPostflopToAllVpiped != OverlapHelper.IsOutOfPositionPostflopToAllVpiped)
                return false;

            if (OverlapHelper.IsFirstRaiseOnStreetPossible != null && other.OverlapHelper.IsFirstRaiseOnStreetPossible != OverlapHelper.IsFirstRaiseOnStreetPossible)
                return false;

            // For ranges, a limit set here needs a range on the other side that lies within it. For
            // example, 2-3 BB against 2.5-2.8 BB passes, while against 2.5-4 BB or no range it fails.
            if (OverlapHelper.AmountInBBRange != null && (other.OverlapHelper.AmountInBBRange == null || OverlapHelper.AmountInBBRange.Overlaps(other.OverlapHelper.AmountInBBRange, defaultEps) == false))
                return false;

            if (OverlapHelper.AmountToPotRange != null && (other.OverlapHelper.AmountToPotRange == null || OverlapHelper.AmountToPotRange.Overlaps(other.OverlapHelper.AmountToPotRange, defaultEps) == false))
                return false;

            if (OverlapHelper.AmountToInitialPotRange != null && (other.OverlapHelper.AmountToInitialPotRange == null || OverlapHelper.AmountToInitialPotRange.Overlaps(other.OverlapHelper.AmountToInitialPotRange, defaultEps) == false))
                return false;

            if (OverlapHelper.AmountInMRange != null && (other.OverlapHelper.AmountInMRange == null || OverlapHelper.AmountInMRange.Overlaps(other.OverlapHelper.AmountInMRange, defaultEps) == false))
                return false;

            if (OverlapHelper.AmountToPrevActionRange != null && (other.OverlapHelper.AmountToPrevActionRange == null || OverlapHelper.AmountToPrevActionRange.Overlaps(other.OverlapHelper.AmountToPrevActionRange, defaultEps) == false))
                return false;

            if (OverlapHelper.PotBeforeActionRange != null && (other.OverlapHelper.PotBeforeActionRange == null || OverlapHelper.PotBeforeActionRange.Overlaps(other.OverlapHelper.PotBeforeActionRange, defaultEps) == false))
                return false;

            if (OverlapHelper.StacksizeToInitPotRange != null && (other.OverlapHelper.StacksizeToInitPotRange == null || OverlapHelper.StacksizeToInitPotRange.Overlaps(other.OverlapHelper.StacksizeToInitPotRange, defaultEps) == false))
                return false;

            if (OverlapHelper.StacksizeInBBRange != null && (other.OverlapHelper.StacksizeInBBRange == null || OverlapHelper.StacksizeInBBRange.Overlaps(other.OverlapHelper.StacksizeInBBRange, defaultEps) == false))
                return false;

            if (OverlapHelper.StacksizeInMRange != null && (other.OverlapHelper.StacksizeInMRange == null || OverlapHelper.StacksizeInMRange.Overlaps(other.OverlapHelper.StacksizeInMRange, defaultEps) == false))
                return false;

            if (OverlapHelper.EffStacksizeInBBRange != null && (other.OverlapHelper.EffStacksizeInBBRange == null || OverlapHelper.EffStacksizeInBBRange.Overlaps(other.OverlapHelper.EffStacksizeInBBRange, defaultEps) == false))
                return false;

            if (OverlapHelper.EffStacksizeInMRange != null && (other.OverlapHelper.EffStacksizeInMRange == null || OverlapHelper.EffStacksizeInMRange.Overlaps(other.OverlapHelper.EffStacksizeInMRange, defaultEps) == false))
                return false;

            if (OverlapHelper.EffStacksizeToInitPotRange != null && (other.OverlapHelper.EffStacksizeToInitPotRange == null || OverlapHelper.EffStacksizeToInitPotRange.Overlaps(other.OverlapHelper.EffStacksizeToInitPotRange, defaultEps) == false))
                return false;

            if (OverlapHelper.EffStacksizeToPrevActionRange != null && (other.OverlapHelper.EffStacksizeToPrevActionRange == null || OverlapHelper.EffStacksizeToPrevActionRange.Overlaps(other.OverlapHelper.EffStacksizeToPrevActionRange, defaultEps) == false))
                return false;

            if (OverlapHelper.EffStacksizeToPotRange != null && (other.OverlapHelper.EffStacksizeToPotRange == null || OverlapHelper.EffStacksizeToPotRange.Overlaps(other.OverlapHelper.EffStacksizeToPotRange, defaultEps) == false))
                return false;

            if (OverlapHelper.EffStacksizeAmongVpipedInBBRange != null && (other.OverlapHelper.EffStacksizeAmongVpipedInBBRange == null || OverlapHelper.EffStacksizeAmongVpipedInBBRange.Overlaps(other.OverlapHelper.EffStacksizeAmongVpipedInBBRange, defaultEps) == false))
                return false;

            if (OverlapHelper.EffStacksizeAmongVpipedInMRange != null && (other.OverlapHelper.EffStacksizeAmongVpipedInMRange == null || OverlapHelper.EffStacksizeAmongVpipedInMRange.Overlaps(other.OverlapHelper.EffStacksizeAmongVpipedInMRange, defaultEps) == false))
                return false;

            // The Possible call, raise and bet ranges that follow use the same pattern as the
            // ranges above: required on other when set here, and compared with Overlaps.
            if (OverlapHelper.PossibleCallRangeInBBRange != null && (other.OverlapHelper.PossibleCallRangeInBBRange == null || OverlapHelper.PossibleCallRangeInBBRange.Overlaps(other.OverlapHelper.PossibleCallRangeInBBRange, defaultEps) == false))
                return false;

            if (OverlapHelper.PossibleRaiseRangeInBBRange != null && (other.OverlapHelper.PossibleRaiseRangeInBBRange == null || OverlapHelper.PossibleRaiseRangeInBBRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeInBBRange, defaultEps) == false))
                return false;

            if (OverlapHelper.PossibleBetAmountInBBRange != null && (other.OverlapHelper.PossibleBetAmountInBBRange == null || OverlapHelper.PossibleBetAmountInBBRange.Overlaps(other.OverlapHelper.PossibleBetAmountInBBRange, defaultEps) == false))
                return false;

            if (OverlapHelper.PossibleCallRangeInMRange != null && (other.OverlapHelper.PossibleCallRangeInMRange == null || OverlapHelper.PossibleCallRangeInMRange.Overlaps(other.OverlapHelper.PossibleCallRangeInMRange, defaultEps) == false))
                return false;

            if (OverlapHelper.PossibleRaiseRangeInMRange != null && (other.OverlapHelper.PossibleRaiseRangeInMRange == null || OverlapHelper.PossibleRaiseRangeInMRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeInMRange, defaultEps) == false))
                return false;

            if (OverlapHelper.PossibleBetAmountInMRange != null && (other.OverlapHelper.PossibleBetAmountInMRange == null || OverlapHelper.PossibleBetAmountInMRange.Overlaps(other.OverlapHelper.PossibleBetAmountInMRange, defaultEps) == false))
                return false;

            if (OverlapHelper.PossibleCallRangeToPotRange != null && (other.OverlapHelper.PossibleCallRangeToPotRange == null || OverlapHelper.PossibleCallRangeToPotRange.Overlaps(other.OverlapHelper.PossibleCallRangeToPotRange, defaultEps) == false))
                return false;

            if (OverlapHelper.PossibleRaiseRangeToPotRange != null && (other.OverlapHelper.PossibleRaiseRangeToPotRange == null || OverlapHelper.PossibleRaiseRangeToPotRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeToPotRange, defaultEps) == false))
                return false;

            if (OverlapHelper.PossibleBetAmountToPotRange != null && (other.OverlapHelper.PossibleBetAmountToPotRange == null || OverlapHelper.PossibleBetAmountToPotRange.Overlaps(other.OverlapHelper.PossibleBetAmountToPotRange, defaultEps) == false))
                return false;

            if (OverlapHelper.PossibleCallRangeToInitialPotRange != null && (other.OverlapHelper.PossibleCallRangeToInitialPotRange == null || OverlapHelper.PossibleCallRangeToInitialPotRange.Overlaps(other.OverlapHelper.PossibleCallRangeToInitialPotRange, defaultEps) == false))
                return false;

            if (OverlapHelper.RangePossibleRaiseRangeToInitialPot != null && (other.OverlapHelper.RangePossibleRaiseRangeToInitialPot == null || OverlapHelper.RangePossibleRaiseRangeToInitialPot.Overlaps(other.OverlapHelper.RangePossibleRaiseRangeToInitialPot, defaultEps) == false))
                return false;

            if (OverlapHelper.PossibleBetAmountToInitialPotRange != null && (other.OverlapHelper.PossibleBetAmountToInitialPotRange == null || OverlapHelper.PossibleBetAmountToInitialPotRange.Overlaps(other.OverlapHelper.PossibleBetAmountToInitialPotRange, defaultEps) == false))
                return false;

            if (OverlapHelper.PossibleCallRangeToPrevActionRange != null && (other.OverlapHelper.PossibleCallRangeToPrevActionRange == null || OverlapHelper.PossibleCallRangeToPrevActionRange.Overlaps(other.OverlapHelper.PossibleCallRangeToPrevActionRange, defaultEps) == false))
                return false;

            if (OverlapHelper.PossibleRaiseRangeToPrevActionRange != null && (other.OverlapHelper.PossibleRaiseRangeToPrevActionRange == null || OverlapHelper.PossibleRaiseRangeToPrevActionRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeToPrevActionRange, defaultEps) == false))
                return false;

            if (OverlapHelper.PossibleBetAmountToPrevActionRange != null && (other.OverlapHelper.PossibleBetAmountToPrevActionRange == null || OverlapHelper.PossibleBetAmountToPrevActionRange.Overlaps(other.OverlapHelper.PossibleBetAmountToPrevActionRange, defaultEps) == false))
                return false;

            if (OverlapHelper.BetSizeToEffStackRange != null && (other.OverlapHelper.BetSizeToEffStackRange == null || OverlapHelper.BetSizeToEffStackRange.Overlaps(other.OverlapHelper.BetSizeToEffStackRange, defaultEps) == false))
                return false;

            if (OverlapHelper.PossibleCallRangeToEffStacksizeRange != null && (other.OverlapHelper.PossibleCallRangeToEffStacksizeRange == null || OverlapHelper.PossibleCallRangeToEffStacksizeRange.Overlaps(other.OverlapHelper.PossibleCallRangeToEffStacksizeRange, defaultEps) == false))
                return false;

            if (OverlapHelper.PossibleRaiseRangeToEffStacksizeRange != null && (other.OverlapHelper.PossibleRaiseRangeToEffStacksizeRange == null || OverlapHelper.PossibleRaiseRangeToEffStacksizeRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeToEffStacksizeRange, defaultEps) == false))
                return false;

            // This last check returns the range comparison directly instead of falling through, so
            // its result becomes the method's result whenever this side sets the range.
            if (OverlapHelper.PlayersLeftInHandRange != null)
            {
                if (other.OverlapHelper.PlayersLeftInHandRange == null)
                    return false;
                else
                    return OverlapHelper.PlayersLeftInHandRange.Overlaps(other.OverlapHelper.PlayersLeftInHandRange, defaultEps);
            }

            // Every constraint set on this side was met by other.
            return true;
        }

        #endregion Parameters Overlap

        /// <summary>
        /// Example output: "Villain Raise (3)" for a villain raise with three parameters. With
        /// none, the null part adds nothing and leaves a trailing space.
        /// </summary>
        public override string ToString()
        {
            return $"{(IsPlayersAction ? "Player" : "Villain")} {Type} {(Pars.Count > 0 ? "(" + Pars.Count + ")" : null)}";
        }
    }
}
