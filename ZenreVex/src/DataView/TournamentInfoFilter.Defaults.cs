/*
 * Gives a tournament filter default ranges and keeps them across protobuf loads: fields are
 * cleared before a load, and any the stored data leaves unset are refilled afterwards from a fresh
 * default filter.
 */
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public partial class TournamentInfoFilter
    {
        /// <summary>
        /// A new filter lets every tournament through (see HitsAllHands).
        /// </summary>
        public TournamentInfoFilter()
        {
            BuyIn = Range.ZeroToInf;
            InitialStacksizeInBb = Range.ZeroToInf;
            TableSize = new Range(2, 10);
            TotalPlayers = Range.ZeroToInf;
        }

        /// <summary>
        /// Saved ranges replace the defaults whole (see ReportHandDataFilter).
        /// </summary>
        [ProtoBeforeDeserialization]
        private void BeforeDeserialization()
        {
            BuyIn = null;
            InitialStacksizeInBb = null;
            TableSize = null;
            TotalPlayers = null;
        }

        [ProtoAfterDeserialization]
        private void AfterDeserialization()
        {
            // Defaults are taken from a new instance, so the constructor alone defines them; a
            // field still null here was absent from the stored data.
            var def = new TournamentInfoFilter();
            BuyIn ??= def.BuyIn;
            InitialStacksizeInBb ??= def.InitialStacksizeInBb;
            TableSize ??= def.TableSize;
            TotalPlayers ??= def.TotalPlayers;
        }
    }
}
