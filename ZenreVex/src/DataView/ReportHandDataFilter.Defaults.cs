using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public partial class ReportHandDataFilter
    {
        /// <summary>
        /// A new filter lets every hand through: each range covers all values a hand can have, and
        /// the action filter has no criterion.
        /// </summary>
        public ReportHandDataFilter()
        {
            FishCount = new Range(0, 10);
            BbAmount = Range.ZeroToInf;
            PlayersInHand = new Range(2, 10);
            TableSize = new Range(2, 10);
            InitialStacksize = Range.ZeroToInf;
            MaxFishVpip = Range.ZeroTo100;
            CurrentSessionLengthMinutes = Range.ZeroToInf;
            ActionFilter = new ReportHandDataActionFilter();
        }

        /// <summary>
        /// The ranges read from a file replace the defaults whole. Merged into the default
        /// instances, a saved end of 0 (which is not written) would come back as the default's.
        /// </summary>
        [ProtoBeforeDeserialization]
        private void BeforeDeserialization()
        {
            FishCount = null;
            BbAmount = null;
            PlayersInHand = null;
            TableSize = null;
            InitialStacksize = null;
            MaxFishVpip = null;
            CurrentSessionLengthMinutes = null;
        }

        [ProtoAfterDeserialization]
        private void AfterDeserialization()
        {
            // A range saved as null is not written at all: it comes back as its default.
            var def = new ReportHandDataFilter();
            FishCount ??= def.FishCount;
            BbAmount ??= def.BbAmount;
            PlayersInHand ??= def.PlayersInHand;
            TableSize ??= def.TableSize;
            InitialStacksize ??= def.InitialStacksize;
            MaxFishVpip ??= def.MaxFishVpip;
            CurrentSessionLengthMinutes ??= def.CurrentSessionLengthMinutes;
            ActionFilter ??= def.ActionFilter;
        }
    }
}
