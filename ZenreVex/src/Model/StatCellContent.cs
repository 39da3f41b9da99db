using System.Collections.Generic;
using System.Windows;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
    /// <summary>
    /// Cell showing the stat of a saved entity, a filter or an expression stat; see
    /// StatCellContent&lt;T&gt;.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(StatCellContent<Filter>))]
    [ProtoInclude(101, typeof(StatCellContent<ExpressionStat>))]
    public abstract class StatCellContent : ProtoObject, IPopupAssignable
    {
        /// <summary>
        /// Id of the shown entity.
        /// </summary>
        [ProtoMember(1)]
        public int EntityId;

        [ProtoMember(2)]
        public Templatable<FontOptions> TemplatableFontOptions;

        [ProtoMember(3, IsRequired = true)]
        public HorizontalAlignment HorizontalAlignment = HorizontalAlignment.Center;

        [ProtoMember(4, IsRequired = true)]
        public VerticalAlignment VerticalAlignment = VerticalAlignment.Center;

        [ProtoMember(5)]
        public List<ColorRange> ColorRanges = new List<ColorRange>();

        /// <summary>
        /// Filter whose stat picks the colour from ColorRanges; 0 means the shown stat does.
        /// </summary>
        [ProtoMember(6)]
        public int ColorRangesDependancyId;

        [ProtoMember(7)]
        public bool IsPopupAssigned { get; set; }

        [ProtoMember(8)]
        public int AssignedPopupId { get; set; }

        /// <summary>
        /// Hides the automatic vs-hero value shown in brackets after the stat.
        /// </summary>
        [ProtoMember(9)]
        public bool DoNotShowVsHeroStatInScopes;

        /// <summary>
        /// Keeps the stat itself in place where the vs-hero value would replace it.
        /// </summary>
        [ProtoMember(10)]
        public bool DoNotSubstituteByVsHeroStat;

        public FontOptions FontOptions => TemplatableFontOptions?.Value;
    }
}
