/*
 * Decides whether a display option set applies to a player in a hand, in two stages. The
 * hand-level checks test room, stakes, ante, chipsum, positions and stack ranges against the
 * player and the hero. HitsOnHandStart and HitsInitialOptions work on the current hand, while
 * HitsInitialOptionsBasedOnPreviousHand uses the positions and stacks estimated for the next hand.
 * HitsDynamicOptions tests live data: which display filters have hit, the street, players left and
 * preflop actions. The hand-level paths also call HitsOpportunities, which compares a stat's
 * opportunity count with a range.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public static class DisplayOptionsHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HitsOnHandStart(Hand hand, PlayerInHand player, PlayerInHand hero, DisplayOptions displayOptions, int playerHandsCount, bool playerIsFish, GameTypeStatData gameTypeStatData, int contextFilterId)
        {
            // Options whose CanHitOnHandStart is false are rejected before any per-hand work is
            // done.
            if (!displayOptions.CanHitOnHandStart())
                return false;

            // FiltersToHit is matched against PlayerDynamicDisplayData in HitsDynamicOptions, so
            // an option with any such filter cannot hit here.
            if (displayOptions.FiltersToHit.Count != 0)
                return false;

            if (!HitsInitialOptions(hand, player, hero, displayOptions, playerHandsCount, playerIsFish, gameTypeStatData, contextFilterId))
                return false;

            // The players-left range is checked here and not in HitsInitialOptions, so code
            // calling that method alone skips this range.
            return displayOptions.PlayersLeftRange.Contains(hand.PlayersLeftCount);
        }
        

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HitsInitialOptions(Hand hand, PlayerInHand player, PlayerInHand hero, DisplayOptions displayOptions, int playerHandsCount, bool playerIsFish, GameTypeStatData gameTypeStatData, int contextFilterId)
        {
            // IsReg admits only non-fish and IsFish only fish; with both set, every player fails.
            if (displayOptions.IsReg && playerIsFish)
                return false;

            if (displayOptions.IsFish && !playerIsFish)
                return false;
            
            // If a hero is present, the hero's initial stack must be in range; with no hero, the
            // range must be unrestricted (IsZeroToInf) or the option fails.
            if (hero != null && !displayOptions.HerosInitialStacksizeInBBRange.Contains(hero.InitialStacksizeInBB))
                return false;

            if (hero == null && !displayOptions.HerosInitialStacksizeInBBRange.IsZeroToInf)
                return false;

            if (hero != null && !displayOptions.HerosInitialStacksizeInMRange.Contains(hero.InitialStacksizeInM))
                return false;

            if (hero == null && !displayOptions.HerosInitialStacksizeInMRange.IsZeroToInf)
                return false;

            if (!displayOptions.Chipsum.Contains(hand.Chipsum))
                return false;

            // A null IncludingRooms or ExcludingRooms list means no room restriction.
            if (displayOptions.IncludingRooms != null && !displayOptions.IncludingRooms.Contains(hand.Room))
                return false;

            if (displayOptions.ExcludingRooms != null && displayOptions.ExcludingRooms.Contains(hand.Room))
                return false;

            // The effective stack versus the hero is the smaller of the two initial stacks: a
            // player at 40 BB against a hero at 25 BB gives 25, which must lie in the range. Any
            // restriction fails when there is no hero.
            if (!displayOptions.EffInitialStackVsHeroInBB.IsZeroToInf)
            {
                if (hero == null)
                    return false;

                if (!displayOptions.EffInitialStackVsHeroInBB.Contains(Math.Min(player.InitialStacksizeInBB, hero.InitialStacksizeInBB)))
                    return false;
            }

            if (!displayOptions.EffInitialStackVsHeroInM.IsZeroToInf)
            {
                if (hero == null)
                    return false;

                if (!displayOptions.EffInitialStackVsHeroInM.Contains(Math.Min(player.InitialStacksizeInM, hero.InitialStacksizeInM)))
                    return false;
            }

            // Preflop position is compared by numeric Positions values. In position needs the
            // player's value below the hero's, and out of position needs it above. Equal values
            // fail both flags, as does a missing hero.
            if (displayOptions.IsInPositionToHeroPreflop && (hero == null || player.Position >= hero.Position))
                return false;

            if(displayOptions.IsOutOfPositionToHeroPreflop && (hero == null || (int)player.Position <= (int)hero.Position))
                return false;

            if (displayOptions.IsZoom && !hand.IsZoom)
                return false;

            if (displayOptions.IsPacific && hand.Room != Rooms.Pacific)
                return false;

            if (!displayOptions.Ante.Contains(hand.Ante))
                return false;

            // A restricted first-action effective stack range only admits the player who acts
            // first in the hand. IsEffStackOnFirstActionInBB chooses whether the stack is measured
            // in BB or M.
            if (!displayOptions.EffStackOnFirstActionRange.IsZeroToInf)
            {
                if (!player.IsFirstToActInHand)
                    return false;

                if (!displayOptions.EffStackOnFirstActionRange.Contains(displayOptions.IsEffStackOnFirstActionInBB ? player.EffInitialStacksizeInBB : player.EffInitialStacksizeInM))
                    return false;
            }

            if (!HitsOpportunities(displayOptions, gameTypeStatData, contextFilterId))
                return false;

            // Position is a flag set, so the player matches when any bit overlaps. For the hero,
            // the value holding all ten positions also passes with no hero or a sitting-out hero;
            // otherwise a present hero must overlap. IsInPositionToHero and IsOutOfPositionToHero
            // use PositionExtensions.IsInPosition with the active player count, and a missing hero
            // fails either flag.
            return !displayOptions.IsIgnored && displayOptions.InitialPlayersRange.Contains(hand.ActivePlayersCount) &&
                displayOptions.BBRange.Contains(hand.BBAmount) &&
                (displayOptions.Position & player.Position) > 0 &&
                (displayOptions.HerosPosition == (Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB) && (hero == null || hero.IsSittingOut) || (hero != null && (displayOptions.HerosPosition & hero.Position) > 0)) &&
                   displayOptions.InitialStacksizeInMRange.Contains(player.InitialStacksizeInM) &&
                   displayOptions.InitialStacksizeInBBRange.Contains(player.InitialStacksizeInBB) &&
                   displayOptions.EffInitialStacksizeInMRange.Contains(player.EffInitialStacksizeInM) &&
                   displayOptions.EffInitialStacksizeInBBRange.Contains(player.EffInitialStacksizeInBB) &&
                   displayOptions.EffInitialStackAmongNextPlayersInBB.Contains(player.EffStackAmongNextPlayersInBB) && 
                   displayOptions.EffInitialStackAmongNextPlayersInM.Contains(player.EffStackAmongNextPlayersInM) &&
                   displayOptions.HandsRange.Contains(playerHandsCount) && 
                   !(displayOptions.IsInPositionToHero && (hero == null || !PositionExtensions.IsInPosition(player.Position, hero.Position, hand.ActivePlayersCount))) &&
                        !(displayOptions.IsOutOfPositionToHero && (hero == null || PositionExtensions.IsInPosition(player.Position, hero.Position, hand.ActivePlayersCount))) &&
                        !(displayOptions.IsNotPacific && hand.Room == Rooms.Pacific);
        }

        /// <summary>
        /// Works on the player's upcoming hand: positions, stacks and active player count are the
        /// estimates for the next hand, while blinds, M, ante, room and chipsum come from the given
        /// hand.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HitsInitialOptionsBasedOnPreviousHand(Hand hand, PlayerInHand player, PlayerInHand hero, DisplayOptions displayOptions, int handsCount, bool playerIsFish, GameTypeStatData gameTypeStatData, int contextFilterId)
        {
            if (displayOptions.ExcludingRooms != null && displayOptions.ExcludingRooms.Contains(hand.Room))
                return false;

            if (displayOptions.IsNotPacific && hand.Room == Rooms.Pacific)
                return false;

            // Uses the same numeric position comparison as HitsInitialOptions, applied to the
            // estimated next-hand positions.
            if (displayOptions.IsInPositionToHeroPreflop && (hero == null ||
                player.EstimatedPositionInNextHand >= hero.EstimatedPositionInNextHand))
                return false;

            if (displayOptions.IsOutOfPositionToHeroPreflop && (
            (hero == null ||
             (int)player.EstimatedPositionInNextHand <=
             (int)hero.EstimatedPositionInNextHand)))
                return false;

            if (displayOptions.IsZoom && !hand.IsZoom)
                return false;

            if (displayOptions.IsPacific && hand.Room != Rooms.Pacific)
                return false;

            if (!displayOptions.Ante.Contains(hand.Ante))
                return false;

            if (!HitsOpportunities(displayOptions, gameTypeStatData, contextFilterId))
                return false;

            if (!displayOptions.Chipsum.Contains(hand.Chipsum))
                return false;

            if (displayOptions.IncludingRooms != null && !displayOptions.IncludingRooms.Contains(hand.Room))
                return false;

            // Stacks are derived from estimated chip amounts: an estimate of 2000 with BBAmount 50
            // gives 40 BB before RoundDeviation. The hand-start preconditions of HitsOnHandStart
            // are folded in here. Unlike HitsInitialOptions, the all-positions hero setting passes
            // only when there is no hero. The players-left, among-next-players and first-action
            // stack ranges are not checked.
            return displayOptions.CanHitOnHandStart() && 
                   !displayOptions.IsIgnored &&
                   displayOptions.FiltersToHit.Count == 0 &&
                displayOptions.InitialPlayersRange.Contains(hand.ActivePlayersCount) &&
                displayOptions.BBRange.Contains(hand.BBAmount) &&
                (displayOptions.Position & player.EstimatedPositionInNextHand) > 0 &&
                (displayOptions.HerosPosition == (Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB) && hero == null || (hero != null && (displayOptions.HerosPosition & hero.EstimatedPositionInNextHand) > 0)) &&
                   displayOptions.InitialStacksizeInMRange.Contains((player.EstimatedInitialStackInNextHand / hand.M).RoundDeviation()) &&
                   displayOptions.InitialStacksizeInBBRange.Contains((player.EstimatedInitialStackInNextHand / hand.BBAmount).RoundDeviation()) &&
                   displayOptions.EffInitialStacksizeInBBRange.Contains((player.EstimatedEffInitialStackInNextHand / hand.BBAmount).RoundDeviation()) &&
                   displayOptions.EffInitialStacksizeInMRange.Contains((player.EstimatedEffInitialStackInNextHand / hand.M).RoundDeviation()) &&
                   (displayOptions.EffInitialStackVsHeroInBB.IsZeroToInf || (hero != null && displayOptions.EffInitialStackVsHeroInBB.Contains((Math.Min(player.EstimatedInitialStackInNextHand, hero.EstimatedInitialStackInNextHand) / hand.BBAmount).RoundDeviation()))) &&
                   (displayOptions.EffInitialStackVsHeroInM.IsZeroToInf || (hero != null && displayOptions.EffInitialStackVsHeroInM.Contains((Math.Min(player.EstimatedInitialStackInNextHand, hero.EstimatedInitialStackInNextHand) / hand.M).RoundDeviation()))) &&
                   (displayOptions.HerosInitialStacksizeInBBRange.IsZeroToInf || (hero != null && displayOptions.HerosInitialStacksizeInBBRange.Contains((hero.EstimatedInitialStackInNextHand / hand.BBAmount).RoundDeviation()))) &&
                   (displayOptions.HerosInitialStacksizeInMRange.IsZeroToInf || (hero != null && displayOptions.HerosInitialStacksizeInMRange.Contains((hero.EstimatedInitialStackInNextHand / hand.M).RoundDeviation()))) &&
                   displayOptions.HandsRange.Contains(handsCount) &&
                   !(displayOptions.IsInPositionToHero && (hero == null ||
                     !PositionExtensions.IsInPosition(player.EstimatedPositionInNextHand,
                         hero.EstimatedPositionInNextHand, hand.EstimatedActivePlayersCountInNextHand))) &&
                   !(displayOptions.IsOutOfPositionToHero && (hero == null ||
                                                              PositionExtensions.IsInPosition(player.EstimatedPositionInNextHand, 
                                                                  hero.EstimatedPositionInNextHand, hand.EstimatedActivePlayersCountInNextHand))) && 
                        (!displayOptions.IsReg || playerIsFish == false) && 
                        (!displayOptions.IsFish || playerIsFish);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HitsDynamicOptions(DisplayOptions options, PlayerDynamicDisplayData data)
        {
            if (options == null)
                return true;

            if (options.IsIgnored || data == null)
                return false;
            
            // In OR mode any one required filter id among the hit ids suffices; otherwise all must
            // have hit. For example, FiltersToHit {3,5} with hits {5} passes OR and fails AND.
            if(options.FiltersToHit.Count>0)
            {
                if(options.IsIncludingFiltersOR)
                {
                    if(!options.FiltersToHit.Any(x=> data.HitedDisplayFiltersIds.Contains(x)))
                        return false;
                }
                else
                {
                    if(!options.FiltersToHit.All(x => data.HitedDisplayFiltersIds.Contains(x)))
                        return false;
                }
            }

            // Excluding filters reject the player in OR mode when any one has hit, otherwise only
            // when every one has hit. An empty list excludes nothing.
            if (options.ExcludingFilters.Count > 0)
            {
                if (options.IsExcludingFiltersOR)
                {
                    if (options.ExcludingFilters.Any(x => data.HitedDisplayFiltersIds.Contains(x)))
                        return false;
                }
                else
                {
                    if (options.ExcludingFilters.All(x => data.HitedDisplayFiltersIds.Contains(x)))
                        return false;
                }
            }

            // A 2-to-10 players-left range counts as unrestricted and skips the count check.
            // Failing this range falls through to false.
            if(options.PlayersLeftRange.IsFrom2To10 || options.PlayersLeftRange.Contains(data.PlayersLeftCount))
            {
                // Folded players are hidden when either the option or the global HUD setting asks
                // for it. Each preflop-action flag requires the matching action, and each street
                // needs its ShowOn flag. A restricted first-action range fails when the BB value
                // is null.
                if ((!(options.HideWhenPlayerFolded || ConfigHudGeneral.I.HideHudIfFolded) || !data.IsFolded) && (!options.IsPlayerDid3bet || data.Did3betPreflop) && (!options.IsPlayerDidCall3bet || data.Called3betPreflop) && (!options.IsPlayerDidCallOpenRaise || data.CalledOpenRaisePreflop) && (!options.IsPlayerDidOpenRaise || data.OpenRaisedPreflop) &&
                    (!options.IsHuOnFlop || data.IsHeadsUpOnFlop) &&
                    (options.ShowOnPreflop || data.CurrentStreet != Streets.Preflop) &&
                    (options.ShowOnFlop || data.CurrentStreet != Streets.Flop) &&
                    (options.ShowOnTurn || data.CurrentStreet != Streets.Turn) &&
                    (options.ShowOnRiver || data.CurrentStreet != Streets.River) &&
                    (options.EffStackOnFirstActionRange.IsZeroToInf || (data.EffStackOnFirstActionInBB != null && options.EffStackOnFirstActionRange.Contains(options.IsEffStackOnFirstActionInBB ? data.EffStackOnFirstActionInBB.Value : data.EffStackOnFirstActionInM.Value))))
                {
                    // The VPIP-based first-action range follows the same pattern: an unrestricted
                    // range hits, a null BB value misses, and otherwise the flag picks the BB or M
                    // value.
                    if (options.EffStackOnFirstActionAmongVpipedRange.IsZeroToInf)
                        return true;

                    if (data.EffStackOnFirstActionAmongVpipedInBB == null)
                        return false;

                    return options.EffStackOnFirstActionAmongVpipedRange.Contains(options.IsEffStackOnFirstActionAmongVpipedInBB ? data.EffStackOnFirstActionAmongVpipedInBB.Value : data.EffStackOnFirstActionAmongVpipedInM.Value);
                }
            }
            
            return false;
        }

        /// <summary>
        /// Checks the opportunity count that the stat data records for a filter id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HitsOpportunities(this DisplayOptions displayOptions, GameTypeStatData gameTypeStatData, int contextFilterId)
        {
            // With both ids zero there is nothing to count, and the check passes.
            if (contextFilterId != 0 || displayOptions.OpportuniesFilterId != 0)
            {
                if (displayOptions.Opportunities.IsZeroToInf)
                    return true;

                // Missing stat data counts as zero opportunities, so only ranges that contain 0
                // pass.
                if (gameTypeStatData == null)
                    return displayOptions.Opportunities.Contains(0);

                // The option's own filter id takes priority over the context id: option id 0 with
                // context 7 queries GetOpportunities(7).
                return displayOptions.Opportunities.Contains(gameTypeStatData.GetOpportunities(displayOptions.OpportuniesFilterId == 0 ? contextFilterId : displayOptions.OpportuniesFilterId));
            }
            
            return true;
        }
    }
}
