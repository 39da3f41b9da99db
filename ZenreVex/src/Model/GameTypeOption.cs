using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    /// <summary>
    /// A game type the user keeps statistics for, with the HUD profile used on its tables. Options
    /// nest: the stats of an option include those of its subtypes (ParentId).
    /// </summary>
    [ProtoContract]
    public class GameTypeOption
    {
        [ProtoMember(1)]
        public int Id;

        [ProtoMember(2)]
        public string Name;

        [ProtoMember(3)]
        public GameType GameType = new GameType();

        /// <summary>
        /// Id of the option this one is a subtype of; 0 for a top-level option.
        /// </summary>
        [ProtoMember(4)]
        public int ParentId;

        [ProtoMember(5)]
        public int HudProfileId;

        /// <summary>
        /// Options are the same when their ids are, so a copy loaded from the settings file equals
        /// the one in use.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is GameTypeOption other && other.Id == Id;
        }

        public override int GetHashCode() => Id;

        public override string ToString() => Name;
    }
}
