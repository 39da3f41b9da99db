/*
 * Chained setters fill one HandViewProps created with its hand. Build returns that same instance,
 * so later setter calls still change it.
 */
using System.Collections.Generic;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    public class HandViewPropsBuilder
    {
        private readonly HandViewProps props;

        public HandViewPropsBuilder(Hand hand)
        {
            props = new HandViewProps { Hand = hand };
        }

        /// <summary>
        /// HandView matches this nickname exactly against the hand's players.
        /// </summary>
        public HandViewPropsBuilder Player(string nickname)
        {
            props.PlayerInFocus = nickname;
            return this;
        }

        public HandViewPropsBuilder Group(FilterGroup group)
        {
            props.Group = group;
            return this;
        }

        public HandViewPropsBuilder NoteGroups(List<NoteGroup> noteGroups)
        {
            props.NoteGroups = noteGroups;
            return this;
        }

        /// <summary>
        /// Not calling this keeps the date hidden, since the bool defaults to false.
        /// </summary>
        public HandViewPropsBuilder DisplayDatePlayed(bool display)
        {
            props.DisplayDatePlayed = display;
            return this;
        }

        public HandViewProps Build()
        {
            return props;
        }
    }
}
