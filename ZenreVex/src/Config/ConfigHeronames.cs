using System;
using System.Collections.Generic;
using Common;
using ProtoBuf;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
    /// <summary>
    /// The user's nickname in each room, learnt from the hands the auto import brings and from the
    /// manually imported hands whose stats are built: the hero of the latest hand of a room.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ConfigHeronames : SingleFileObject<ConfigHeronames>
    {
        private static ConfigHeronames _i;

        public static ConfigHeronames I => _i ?? (_i = new ConfigHeronames().Load());

        [ProtoMember(1)]
        public Dictionary<Rooms, string> Heronames = new Dictionary<Rooms, string>();

        /// <summary>
        /// Null while no hand of the room had a hero.
        /// </summary>
        public string GetHeroname(Rooms room)
        {
            lock (Heronames)
                return Heronames.TryGetValue(room, out string heroname) ? heroname : null;
        }

        public void SubscribeToAutoImport()
        {
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(LearnHero);
        }

        public void LearnHero(Hand hand)
        {
            if (!hand.HasHero || GetHeroname(hand.Room) == hand.Heroname)
                return;

            lock (Heronames)
                Heronames[hand.Room] = hand.Heroname;
            Save();
        }
    }
}
