/*
 * Fills a HandIdViewProps step by step. The constructor creates it with the hand id, and each
 * setter writes one field and returns the builder so calls chain.
 */
using System.Collections.Generic;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class HandIdViewPropsBuilder
    {
        /// <summary>
        /// Build returns this same instance, not a copy, so setter calls made after Build still
        /// change the props already handed out.
        /// </summary>
        private readonly HandIdViewProps props;

        public HandIdViewPropsBuilder(int handId)
        {
            props = new HandIdViewProps { HandId = handId };
        }

        public HandIdViewPropsBuilder Player(string nickname)
        {
            props.Player = nickname;
            return this;
        }

        public HandIdViewPropsBuilder DetectPlayerBasedOnFilter(bool detect)
        {
            props.DetectPlayerBasedOnFilter = detect;
            return this;
        }

        public HandIdViewPropsBuilder DetectPlayerIfHeHitedFilterOpps(bool detect)
        {
            props.DetectPlayerIfHeHitedFilterOpps = detect;
            return this;
        }

        public HandIdViewPropsBuilder DetectedByFilterPlayerHitedAction(ActionTypes? action)
        {
            props.DetectedByFilterPlayerHitedAction = action;
            return this;
        }

        /// <summary>
        /// Stores the int into a nullable field. Once it is set, the pocket-hand cell check
        /// applies; props that never call this keep null and skip that check.
        /// </summary>
        public HandIdViewPropsBuilder DetectedByFilterPlayerPocketHandCellNmb(int cellNmb)
        {
            props.DetectedByFilterPlayerPocketHandCellNmb = cellNmb;
            return this;
        }

        /// <summary>
        /// When detecting the player, FilterId is only looked up if no CustomFilter was given.
        /// </summary>
        public HandIdViewPropsBuilder Filter(int filterId)
        {
            props.FilterId = filterId;
            return this;
        }

        public HandIdViewPropsBuilder CustomFilter(Filter filter)
        {
            props.CustomFilter = filter;
            return this;
        }

        public HandIdViewPropsBuilder Group(FilterGroup group)
        {
            props.Group = group;
            return this;
        }

        public HandIdViewPropsBuilder NoteGroups(List<NoteGroup> noteGroups)
        {
            props.NoteGroups = noteGroups;
            return this;
        }

        public HandIdViewProps Build()
        {
            return props;
        }
    }
}
