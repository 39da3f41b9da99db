/*
 * Decides whether a recorded poker action matches a bet-sizing option, either as the action
 * actually taken (ActionHitCase) or as a chance the player had to take it (ActionHitOpp). For fold
 * and call options, sizes are read from the previous non-fold action, the bet being faced, rather
 * than from the action itself. AmountType and ToXType express amounts and effective stacks in the
 * unit the option selects. For bet and raise opportunities, GetPossibleAmountRange scales the
 * amounts the player could have chosen into that unit, and a match needs only an overlap with the
 * option's range.
 */
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using System;
using System.Linq;

namespace ZenreVex
{
    public static class BetSizingHelper
    {
        /// <summary>
        /// Matches the taken action: its type must equal the option's type exactly and its street
        /// must map to the option's stage.
        /// </summary>
        public static bool ActionHitCase(ActionInHand actionInHand, BetSizingOption bsOption, PlayerInHand playerInHand)
        {
            double val, stackTolerance;
            ActionInHand aih;
            if (bsOption.ActionType == ActionTypes.Fold || bsOption.ActionType == Poker.ActionTypes.Call)
            {
                if (actionInHand.PreviousNonFoldAction == null)
                    return false;

                aih = actionInHand.PreviousNonFoldAction;
                // Fold and call options compare the faced stack with no tolerance, while bet and
                // raise options allow 0.001.
                stackTolerance = 0d;
            }
            else
            {
                aih = actionInHand;
                stackTolerance = 0.001;
            }

            if (actionInHand.Type != bsOption.ActionType || actionInHand.Street.ToHandStage() != bsOption.HandStage)
                return false;

            val = AmountType(aih, bsOption);
            if (!(bsOption.AmountRange.Contains(val, 0.001) && bsOption.StacksizeToXRange.Contains(ToXType(aih, bsOption), stackTolerance)))
                return false;
            // With IsAllin set, the action must be almost all-in; NotAllin then requires the
            // opposite. So when both flags are set, this returns false for every action.
            if (bsOption.IsAllin ? aih.IsAlmostAllin : true)
            {
                if (bsOption.NotAllin)
                    return !aih.IsAlmostAllin;
                else
                    return true;
            }
            else
                return false;
        }

        public static bool ActionHitOpp(ActionInHand actionInHand, BetSizingOption bsOption, PlayerInHand playerInHand, Hand hand)
        {
            if (bsOption.ActionType == ActionTypes.Fold || bsOption.ActionType == Poker.ActionTypes.Call)
            {
                if (actionInHand.PreviousNonFoldAction == null)
                    return false;

                // A fold or call faces one fixed size, so the previous action's actual amount and
                // stack are tested directly rather than a range of choices.
                if (actionInHand.Type.IsAnalogueTo(bsOption.ActionType) && actionInHand.Street.ToHandStage() == bsOption.HandStage && bsOption.AmountRange.Contains(AmountType(actionInHand.PreviousNonFoldAction, bsOption), 0.001) && bsOption.StacksizeToXRange.Contains(ToXType(actionInHand.PreviousNonFoldAction, bsOption), 0d))
                {
                    if (bsOption.IsAllin ? actionInHand.PreviousNonFoldAction.IsAlmostAllin : true)
                    {
                        if (bsOption.NotAllin)
                            return !actionInHand.PreviousNonFoldAction.IsAlmostAllin;
                        else
                            return true;
                    }
                    else
                        return false;
                }
                return false;
            }
            if (actionInHand.Type.IsAnalogueTo(bsOption.ActionType) && actionInHand.Street.ToHandStage() == bsOption.HandStage)
            {
                // Bet and raise opportunities are matched by overlap: any choosable amount inside
                // the option's range is enough.
                var range = GetPossibleAmountRange(actionInHand, bsOption, hand);
                if (range.Intersect(bsOption.AmountRange, 0.001) && bsOption.StacksizeToXRange.Contains(ToXType(actionInHand, bsOption), 0.001))
                {
                    // Raise options also require that a raise was actually possible at this point.
                    if (bsOption.ActionType == ActionTypes.Raise)
                        return actionInHand.IsRaisePossible;
                    else
                        return true;
                }
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Flags are tested in the order ToPot, InBB, InM, ToPrevAction, so the first one set wins.
        /// For example, an effective stack of 300 facing a pot of 100 gives 3 for ToPot.
        /// </summary>
        private static double ToXType(ActionInHand a, BetSizingOption b)
        {
            if (b.ToPot)
                return a.EffStacksize / a.EffPotBeforeAction;
            if (b.InBB)
                return a.EffStacksizeInBB;
            if (b.InM)
                return a.EffStacksizeInM;
            if (b.ToPrevAction)
                return a.EffStacksizeToPrevAction;
            throw new ArgumentException("wrong stacksize type");
        }

        private static double AmountType(ActionInHand a, BetSizingOption b)
        {
            if (b.ToPot)
                return a.AmountToPot;
            if (b.InBB)
                return a.AmountEffInBB;
            if (b.InM)
                return a.AmountEffInM;
            if (b.ToPrevAction)
                return a.AmountToPrevAction;
            throw new ArgumentException("wrong amount type");
        }

        /// <summary>
        /// Builds the amounts the player could have chosen, then divides them by the unit the
        /// option selects.
        /// </summary>
        public static Range GetPossibleAmountRange(ActionInHand actionInHand, BetSizingOption bs, Hand hand)
        {
            Range range;
            if (bs.ActionType == ActionTypes.Bet)
                range = actionInHand.PossibleBetAmountRange.Clone();
            else if (bs.ActionType == ActionTypes.Raise)
            {
                range = actionInHand.PossibleRaiseAmountRange.Clone();
            }
            else if (bs.ActionType == Poker.ActionTypes.Call || bs.ActionType == ActionTypes.Fold)
            {
                // Calling or folding offers only one amount, so the range collapses to the amount
                // to call.
                range = new Range(actionInHand.AmountToCall, actionInHand.AmountToCall);
            }
            else
            {
                // Check has no sizing, so it cannot produce a range.
                throw new InvalidOperationException("in GetPossibleAmountRamge can't be bs.ActionType == Check");
            }

            // Unlike AmountType, this chain tests InBB before ToPot.
            if (bs.InBB)
                return range.Divide(hand.BBAmount);
            else if (bs.InM)
                return range.Divide(hand.M);
            else if (bs.ToPot)
                return range.Divide(actionInHand.EffPotBeforeAction);
            else if (bs.ToPrevAction)
            {
                // Without a previous action with a positive amount, there is nothing to divide by,
                // so a default Range is returned instead.
                if (actionInHand.PreviousNonFoldAction != null && actionInHand.PreviousNonFoldAction.Amount > 0)
                    return range.Divide(actionInHand.PreviousNonFoldAction.Amount);
                else
                    return new Range();
            }
            else
                throw new ArgumentException("wrong amount type");
        }
    }
}
