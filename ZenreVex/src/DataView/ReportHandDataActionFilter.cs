/*
 * Decides whether one hand's report data matches an action filter made of per-street action row
 * lists, preflop facing actions, an all-in street, a last street and a flop player count. Hits
 * tests the criteria in a fixed order and returns false at the first miss, with an empty list or a
 * null value meaning that criterion is skipped. HitsAllHands reports whether every criterion is
 * skipped, and Equals compares two filters field by field. All lists must be non-null before any
 * of these methods runs, since each reads Count or passes the lists on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Каждый раз при фильтрации надо проверять попали ли все нужные аттрибуты фильтра в руку, иначе придется выполнять обработку каждой руки 
    /// </summary>
    [ProtoContract]
    public partial class ReportHandDataActionFilter : IEquatable<ReportHandDataActionFilter>
    {
        /// <summary>
        /// Each street list holds alternative rows; the hand passes that street when any one entry
        /// matches.
        /// </summary>
        [ProtoMember(1)] public List<PreflopActionRows>   PreflopActionRows;
        [ProtoMember(2)] public List<PostflopActionRows>    FlopActionRows;  
        [ProtoMember(3)] public List<PostflopActionRows>    TurnActionRows;
        [ProtoMember(4)] public List<PostflopActionRows>    RiverActionRows;
        [ProtoMember(5)] public List<PreflopActionFacing> PreflopActionFacing;
        [ProtoMember(6)] public Streets?                   AllInStreet;
        [ProtoMember(9)] public Streets?                    LastStreet;   
        [ProtoMember(10)] public PlayersCountOnFlop?        PlayersCountOnFlop;   
        
        /// <summary>
        /// IsRequired makes protobuf-net write these flags even when they are false. Each flag
        /// switches its street from prefix matching to exact matching.
        /// </summary>
        [ProtoMember(11, IsRequired = true)] public bool IsLastPlayersActionOnStreetPreflop;
        [ProtoMember(12, IsRequired = true)] public bool IsLastPlayersActionOnStreetFlop;
        [ProtoMember(13, IsRequired = true)] public bool IsLastPlayersActionOnStreetTurn;
        [ProtoMember(14, IsRequired = true)] public bool IsLastPlayersActionOnStreetRiver;


        public bool Hits(ReportHandData data)
        {

            // The hand passes when its facing action equals any listed value.
            if ( PreflopActionFacing.Count != 0 )
                if ( !PreflopActionFacing.Any(x => x == data.PreflopActionFacing) )
                    return false;

            if ( PreflopActionRows.Count != 0 )
            {
                bool startsWith;
                // Set: the hand's row must equal an entry exactly. Clear:
                // ActionRowsHelper.StartsWith is called with the hand's row first and the filter
                // entry second, so a hand whose preflop row begins with the entry also passes.
                if ( IsLastPlayersActionOnStreetPreflop )
                    startsWith = PreflopActionRows.Any((x) => x == data.PreflopActionRow);
                else
                    startsWith = PreflopActionRows.Any((x) => ActionRowsHelper.StartsWith(data.PreflopActionRow, x));
                
                if ( !startsWith ) return false;
            }

            if ( FlopActionRows.Count != 0 )
            {
                bool startsWith;
                if ( IsLastPlayersActionOnStreetFlop )
                    startsWith = FlopActionRows.Any((x) => x == data.FlopActionRow);
                else
                    startsWith = FlopActionRows.Any((x) => ActionRowsHelper.StartsWith(data.FlopActionRow, x));
                
                if ( !startsWith ) return false;
            }

            if ( TurnActionRows.Count != 0 )
            {
                bool startsWith;
                if ( IsLastPlayersActionOnStreetTurn )
                    startsWith = TurnActionRows.Any((x) => x == data.TurnActionRow);
                else
                    startsWith = TurnActionRows.Any((x) => ActionRowsHelper.StartsWith(data.TurnActionRow, x));
                
                if ( !startsWith ) return false;
            }

            if ( RiverActionRows.Count != 0 )
            {
                bool startsWith;
                if ( IsLastPlayersActionOnStreetRiver )
                    startsWith = RiverActionRows.Any((x) => x == data.RiverActionRow);
                else
                    startsWith = RiverActionRows.Any((x) => ActionRowsHelper.StartsWith(data.RiverActionRow, x));
                
                if ( !startsWith ) return false;
            }
            
            
            // A set AllInStreet rejects any hand whose all-in street differs, including hands
            // whose value compares unequal because it is missing.
            if ( AllInStreet != null )
                if ( AllInStreet != data.AllInStreet )
                    return false;

            if (LastStreet != null)
                if (data.LastStreet != LastStreet)
                    return false;
            
            // The flop player count is checked last, so its comparison result is returned directly
            // instead of falling through to true.
            if ( PlayersCountOnFlop != null )
                return data.PlayersCountOnFlop == PlayersCountOnFlop.Value;

            return true;
        }

        /// <summary>
        /// Returns true only under the same conditions in which Hits reaches its final return true
        /// without testing anything; the IsLastPlayersActionOnStreet flags are ignored here because
        /// they only affect non-empty lists.
        /// </summary>
        public bool HitsAllHands()
        {
            if ( PreflopActionRows.Count != 0 )
                return false;

            if ( FlopActionRows.Count != 0 )
                return false;

            
            if ( TurnActionRows.Count == 0 && RiverActionRows.Count == 0 && PreflopActionFacing.Count == 0 && AllInStreet == null && LastStreet == null)
                return !PlayersCountOnFlop.HasValue;

            return false;
        }

        /// <summary>
        /// Every list pair goes through ContainstSameElementsRegardlessOrder, and the nullable
        /// fields use object.Equals, so two nulls count as equal. The other filter must not be
        /// null, since its fields are read directly.
        /// </summary>
        public bool Equals(ReportHandDataActionFilter other)
        {
            if ( PreflopActionFacing.ContainstSameElementsRegardlessOrder(other.PreflopActionFacing)
                 && PreflopActionRows.ContainstSameElementsRegardlessOrder(other.PreflopActionRows) 
                 && FlopActionRows.ContainstSameElementsRegardlessOrder( other.FlopActionRows)
                 && TurnActionRows.ContainstSameElementsRegardlessOrder( other.TurnActionRows)
                 && RiverActionRows.ContainstSameElementsRegardlessOrder( other.RiverActionRows) 
                 && Equals(AllInStreet, other.AllInStreet)
                 && Equals(LastStreet, other.LastStreet)
                 && Equals(PlayersCountOnFlop, other.PlayersCountOnFlop)
                 && IsLastPlayersActionOnStreetPreflop == other.IsLastPlayersActionOnStreetPreflop
                 && IsLastPlayersActionOnStreetFlop == other.IsLastPlayersActionOnStreetFlop
                 && IsLastPlayersActionOnStreetTurn == other.IsLastPlayersActionOnStreetTurn
                 && IsLastPlayersActionOnStreetRiver == other.IsLastPlayersActionOnStreetRiver)
                return true;

            return false;
        }
    }
}
