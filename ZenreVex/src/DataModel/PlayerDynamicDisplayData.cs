/*
 * Per-player snapshot of the state of the current hand used for display: the street, the players
 * left, folds, preflop raise and call flags, heads-up on the flop, the ids of display filters that
 * matched, and effective stacks. Value equality lets a caller tell whether a new snapshot differs
 * from the previous one. Log writes every public field to a SmartInspect viewer context, then
 * lists the names of the matched filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    public class PlayerDynamicDisplayData : IEquatable<PlayerDynamicDisplayData>
    {
        public NicknameRoom Player;

        public Streets CurrentStreet;
        public int PlayersLeftCount;
        public bool IsFolded;
        public bool IsHeroFolded;
        public bool OpenRaisedPreflop;
        public bool CalledOpenRaisePreflop;
        public bool Did3betPreflop;
        public bool Called3betPreflop;
        public bool IsHeadsUpOnFlop;
        /// <summary>
        /// Must be non-null: both Equals and Log read Count without a check.
        /// </summary>
        public HashSet<int> HitedDisplayFiltersIds;

        public double? EffStackOnFirstActionInBB;
        public double? EffStackOnFirstActionInM;
        public double? EffStackOnFirstActionAmongVpipedInBB;
        public double? EffStackOnFirstActionAmongVpipedInM;


        /// <summary>
        /// Compares every state field except Player, so snapshots of different players with
        /// identical state are equal. other must be non-null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(PlayerDynamicDisplayData other)
        {
            if (CurrentStreet != other.CurrentStreet
                || PlayersLeftCount != other.PlayersLeftCount
                || IsFolded != other.IsFolded
                || IsHeroFolded != other.IsHeroFolded
                || OpenRaisedPreflop != other.OpenRaisedPreflop
                || CalledOpenRaisePreflop != other.CalledOpenRaisePreflop
                || Did3betPreflop != other.Did3betPreflop
                || Called3betPreflop != other.Called3betPreflop
                || IsHeadsUpOnFlop != other.IsHeadsUpOnFlop
                || HitedDisplayFiltersIds.Count != other.HitedDisplayFiltersIds.Count
                || !HitedDisplayFiltersIds.All(x => other.HitedDisplayFiltersIds.Contains(x))
                || !other.HitedDisplayFiltersIds.All(x => HitedDisplayFiltersIds.Contains(x))
                || !EffStackOnFirstActionInBB.IsAlmostEqual(other.EffStackOnFirstActionInBB, 1e-06)
                || !EffStackOnFirstActionInM.IsAlmostEqual(other.EffStackOnFirstActionInM, 1e-06)
                || !EffStackOnFirstActionAmongVpipedInBB.IsAlmostEqual(other.EffStackOnFirstActionAmongVpipedInBB, 1e-06)
                || !EffStackOnFirstActionAmongVpipedInM.IsAlmostEqual(other.EffStackOnFirstActionAmongVpipedInM, 1e-06))
            {
                return false;
            }

            return true;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Log(InspectorViewerContext context)
        {
            context.StartGroup(Player.Nickname);
            // Reflection picks up every public field, Player included, so a newly added public
            // field is logged automatically.
            foreach (var field in typeof(PlayerDynamicDisplayData).GetFields())
            {
                // The filter id set is skipped here and written separately below as filter names.
                if (field.FieldType == typeof(HashSet<int>))
                {
                    continue;
                }

                context.AppendKeyValue(field.Name, field.GetValue(this));
            }

            if (HitedDisplayFiltersIds.Count == 0)
            {
                context.AppendLine("HitedDisplayFiltersIds is empty");
                // Returns before any filter group is opened, so an empty set produces only this
                // single line.
                return;
            }

            context.StartGroup("HitedDisplayFiltersIds");
            // Each id is resolved to its Filter entity, and the filter's Name is logged instead of
            // the raw number.
            HitedDisplayFiltersIds.ForEach(x => context.AppendLine(
                x.GetEntity<Filter>().Name));
        }
    }
}
