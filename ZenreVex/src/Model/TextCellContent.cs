using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
    /// <summary>
    /// Plain text in a stats table cell. Its colour can follow the stat of another filter
    /// (ColorRangesDependancyId) through ColorRanges.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(CashWinRateCellContent))]
    public class TextCellContent : ProtoObject, IHasIsDefault, IHasFiltersToImport
    {
        [ProtoMember(1)]
        public string Text;

        [ProtoMember(2)]
        public Templatable<FontOptions> TemplatableFontOptions;

        [ProtoMember(3, IsRequired = true)]
        public HorizontalAlignment HorizontalAlignment = HorizontalAlignment.Center;

        [ProtoMember(4, IsRequired = true)]
        public VerticalAlignment VerticalAlignment = VerticalAlignment.Center;

        [ProtoMember(5)]
        public List<ColorRange> ColorRanges = new List<ColorRange>();

        /// <summary>
        /// Filter whose stat picks the colour from ColorRanges; 0 means none.
        /// </summary>
        [ProtoMember(6)]
        public int ColorRangesDependancyId;

        public TextCellContent()
        {
        }

        public TextCellContent(string text)
        {
            Text = text;
        }

        public FontOptions FontOptions => TemplatableFontOptions?.Value;

        /// <summary>
        /// Blank text shows nothing, so such a cell counts as empty.
        /// </summary>
        public virtual bool IsDefault() => string.IsNullOrWhiteSpace(Text);

        public virtual IEnumerable<int> GetFiltersToImport(bool includeAssignedPopups = true)
        {
            if (ColorRangesDependancyId != 0)
                yield return ColorRangesDependancyId;
        }

        public override string ToString() => Text;
    }
}
