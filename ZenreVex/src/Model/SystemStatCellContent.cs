using System.Collections.Generic;
using System.Windows;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
    /// <summary>
    /// Built-in value of the player (stack size and the like) rather than the stat of a filter.
    /// The subclass says which value.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(StacksizeCellContent))]
    [ProtoInclude(101, typeof(EffStacksizeCellContent))]
    [ProtoInclude(102, typeof(EffStacksizeVsHeroCellContent))]
    [ProtoInclude(103, typeof(NicknameCellContent))]
    public class SystemStatCellContent : ProtoObject, IPopupAssignable, IHasFiltersToImport
    {
        [ProtoMember(1)]
        public Templatable<FontOptions> TemplatableFontOptions;

        [ProtoMember(2, IsRequired = true)]
        public HorizontalAlignment HorizontalAlignment = HorizontalAlignment.Center;

        [ProtoMember(3, IsRequired = true)]
        public VerticalAlignment VerticalAlignment = VerticalAlignment.Center;

        [ProtoMember(4)]
        public List<ColorRange> ColorRanges = new List<ColorRange>();

        /// <summary>
        /// Filter whose stat picks the colour from ColorRanges; 0 means the shown value does.
        /// </summary>
        [ProtoMember(5)]
        public int ColorRangesDependancyId;

        [ProtoMember(6)]
        public bool IsPopupAssigned { get; set; }

        [ProtoMember(7)]
        public int AssignedPopupId { get; set; }

        public FontOptions FontOptions => TemplatableFontOptions?.Value;

        public IEnumerable<int> GetFiltersToImport(bool includeAssignedPopups = true)
        {
            if (ColorRangesDependancyId != 0)
                yield return ColorRangesDependancyId;

            if (includeAssignedPopups && IsPopupAssigned)
                foreach (int id in FiltersToImportHelper.GetFiltersToImportFromAssignedPopup(AssignedPopupId))
                    yield return id;
        }
    }
}
