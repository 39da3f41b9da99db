using System.Windows;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One of the sizes a preflop diagram can be drawn in (see PreflopDiagramAllowedSizes): the
    /// side of the whole 13x13 grid and what is drawn at that size.
    /// </summary>
    public struct PreflopDiagramSize
    {
        public int Id { get; set; }

        /// <summary>Side length of the whole diagram.</summary>
        public double Edge { get; set; }

        public bool ShowCardMarkers { get; set; }

        public bool ShowGridLines { get; set; }

        public bool MarginBetwwenCells { get; set; }

        public bool ShowCellAbbreviations { get; set; }

        public bool ShowHandsCounts { get; set; }

        public int CellAbbrFontSize { get; set; }

        public int HandsCountFontSizeReduced { get; set; }

        public FontWeight AbbreviationFontWeight { get; set; }

        public double CornerRadius { get; set; }
    }
}
