using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class ReportHandDataActionFilter
    {
        /// <summary>
        /// A new action filter has every list empty and no street set, so it hits all hands.
        /// </summary>
        public ReportHandDataActionFilter()
        {
            PreflopActionRows = new List<PreflopActionRows>();
            FlopActionRows = new List<PostflopActionRows>();
            TurnActionRows = new List<PostflopActionRows>();
            RiverActionRows = new List<PostflopActionRows>();
            PreflopActionFacing = new List<PreflopActionFacing>();
        }
    }
}
