using System;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// A saved range research report: which players it looks for and what it shows of them
    /// (the stats of a popup profile, or a custom filter or popup).
    /// </summary>
    [ProtoContract]
    public partial class RangeReport : MultiEntity
    {
        [ProtoMember(1)]
        public bool IsReg;

        [ProtoMember(2)]
        public bool IsFish;

        [ProtoMember(3)]
        public Guid ColorMarkerId;

        [ProtoMember(4)]
        public int GameTypeOptionId;

        [ProtoMember(5)]
        public Rooms? Room;

        [ProtoMember(6)]
        public int AliasId;

        [ProtoMember(7)]
        public int PopupProfileId;

        [ProtoMember(8)]
        public StatisticalExpression Expression;

        [ProtoMember(9)]
        public Filter CustomFilter;

        [ProtoMember(10)]
        public Popup CustomPopup;

        public bool IsCustomFilterReport => CustomFilter != null;

        public bool IsCustomPopupReport => CustomPopup != null;
    }
}
