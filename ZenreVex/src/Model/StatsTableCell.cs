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
    /// One cell of a StatsTable: its place and span, look (background, border, padding,
    /// alignment), its content and the display conditions under which it is shown.
    /// </summary>
    [ProtoContract]
    public class StatsTableCell : IHasFiltersToImport, IHasDisplayFilters, IHasRequiredStatsToImport
    {
        [ProtoMember(1)]
        public int Column;

        [ProtoMember(2)]
        public int Row;

        /// <summary>
        /// Spans start at 1 and are always written, because 1 is not the protobuf default.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public int ColumnSpan = 1;

        [ProtoMember(4, IsRequired = true)]
        public int RowSpan = 1;

        [ProtoMember(5)]
        public ProtoObject Content;

        [ProtoMember(6)]
        public Templatable<CellBackground> Background;

        [ProtoMember(7)]
        public Templatable<BorderOptions> Border;

        [ProtoMember(8)]
        public SerializableThickness BorderThickness = new SerializableThickness();

        [ProtoMember(9)]
        public SerializableThickness Padding = new SerializableThickness();

        [ProtoMember(10, IsRequired = true)]
        public HorizontalAlignment HorizontalAlignment = HorizontalAlignment.Center;

        [ProtoMember(11, IsRequired = true)]
        public VerticalAlignment VerticalAlignment = VerticalAlignment.Center;

        /// <summary>
        /// Null means the cell is shown always; default options are stored as null.
        /// </summary>
        [ProtoMember(12)]
        public DisplayOptions DisplayOptions;

        [ProtoMember(13)]
        public bool IsDisplayOptionsHidden;

        [ProtoMember(14)]
        public bool ShowOnlyOnHero;

        public StatsTableCell()
        {
        }

        public StatsTableCell(int column, int row, TextCellContent content)
        {
            Column = column;
            Row = row;
            Content = content;
        }

        /// <summary>
        /// A new plain cell each time, with the padding that new cells get.
        /// </summary>
        public static StatsTableCell Default => new StatsTableCell();

        public TextCellContent TextContent => Content as TextCellContent;

        /// <summary>
        /// Not saved: a cell loaded from a file is a plain cell.
        /// </summary>
        public LayoutElementType LayoutType;

        public int WidthInColumns => ColumnSpan;

        public int HeightInRows => RowSpan;

        public bool IsTextual => Content is TextCellContent;

        /// <summary>
        /// The filter the content shows, or null when the content shows none.
        /// </summary>
        public int? ContentFilterId => (Content as IFilterContainer)?.FilterId;

        public bool ShouldBeShownIfStatisticsProhibited => Content is IShoudBeShownIfStatisticsProhibited;

        /// <summary>
        /// No content, or content that reports itself default (blank text), shows nothing.
        /// </summary>
        public bool IsContentDefault()
        {
            return Content == null || Content is IHasIsDefault hasIsDefault && hasIsDefault.IsDefault();
        }

        public bool IsDefault()
        {
            return IsContentDefault() && (DisplayOptions == null || DisplayOptions.IsDefault());
        }

        /// <summary>
        /// True when the areas covered by the two cells, spans included, share at least one grid
        /// position.
        /// </summary>
        public bool Intersects(StatsTableCell cell)
        {
            return Column < cell.Column + cell.ColumnSpan && cell.Column < Column + ColumnSpan
                && Row < cell.Row + cell.RowSpan && cell.Row < Row + RowSpan;
        }

        public IEnumerable<int> GetFiltersToImport(bool includeAssignedPopups = true)
        {
            IEnumerable<int> contentFilters = (Content as IHasFiltersToImport)?.GetFiltersToImport(includeAssignedPopups) ?? Enumerable.Empty<int>();
            IEnumerable<int> optionsFilters = DisplayOptions?.GetFiltersToImport(includeAssignedPopups) ?? Enumerable.Empty<int>();
            return contentFilters.Concat(optionsFilters);
        }

        public IEnumerable<int> GetDisplayFiltersIds()
        {
            return DisplayOptions?.GetDisplayFiltersIds() ?? Enumerable.Empty<int>();
        }

        public IEnumerable<RequiredStats> GetRequiredStatsToImport()
        {
            return (Content as IHasRequiredStatsToImport)?.GetRequiredStatsToImport() ?? Enumerable.Empty<RequiredStats>();
        }

        public override string ToString()
        {
            return $"Cell {{{Column},{Row}}} {Content?.GetType().Name}";
        }
    }
}
