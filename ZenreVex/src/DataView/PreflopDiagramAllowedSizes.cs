/*
 * Holds a fixed table of preflop diagram size presets, each pairing an edge length with display
 * options such as card markers, grid lines, cell abbreviations, font sizes and corner radius, and
 * offers lookups by id, by edge and by neighbouring size. The static constructor reorders the list
 * by Edge before any member is used. GetMinSize and the next/previous lookups work by list index,
 * so they depend on that ordering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Model;

namespace ZenreVex.DataView;

public static class PreflopDiagramAllowedSizes
{
    /// <summary>
    /// Entries are not written in Edge order, and ids do not follow Edge either: id 8 (edge 78)
    /// sits between ids 2 and 3.
    /// </summary>
    public static List<PreflopDiagramSize> Sizes = new()
    {
        new()
        {
            Id = 1,
            Edge = 26,
            ShowCardMarkers = false,
            ShowGridLines = true,
            MarginBetwwenCells = false
        },
        new()
        {
            Id = 2,
            Edge = 52,
            ShowCardMarkers = false,
            ShowGridLines = true,
            MarginBetwwenCells = false
        },
        new()
        {
            Id = 8,
            Edge = 78f,
            ShowCardMarkers = false,
            ShowGridLines = true,
            MarginBetwwenCells = false,
            CornerRadius = 4,
        },
        new()
        {
            Id = 3,
            Edge = 104,
            ShowCardMarkers = true,
            ShowGridLines = true
        },
        new()
        {
            Id = 4,
            Edge = 156,
            ShowCardMarkers = true,
            ShowGridLines = false
        },
        new()
        {
            Id = 5,
            Edge = 208,
            ShowCardMarkers = false,
            ShowGridLines = false,
            ShowCellAbbreviations = true,
            CellAbbrFontSize = 9
        },
        new()
        {
            Id = 6,
            Edge = 312,
            ShowCardMarkers = false,
            ShowGridLines = false,
            ShowCellAbbreviations = true,
            CellAbbrFontSize = 14,
            CornerRadius = 3
        },
        new()
        {
            Id = 7,
            Edge = 390,
            ShowCardMarkers = false,
            ShowGridLines = false,
            ShowCellAbbreviations = true,
            CellAbbrFontSize = 14,
            AbbreviationFontWeight = System.Windows.FontWeights.SemiBold,
            ShowHandsCounts = true,
            CornerRadius = 4,
        },
        new()
        {
            Id = 9,
            Edge = 468f,
            ShowCardMarkers = false,
            ShowGridLines = false,
            ShowCellAbbreviations = true,
            CellAbbrFontSize = 19,
            AbbreviationFontWeight = System.Windows.FontWeights.SemiBold,
            HandsCountFontSizeReduced = 12,
            ShowHandsCounts = true,
            CornerRadius = 5,
        }
    };

    /// <summary>
    /// Runs before the class is first used, so every lookup below sees the list ordered by Edge
    /// rather than by declaration.
    /// </summary>
    static PreflopDiagramAllowedSizes()
    {
        Sizes.SortBy(x => x.Edge);
    }

    /// <summary>
    /// Yields null when no preset has the given id.
    /// </summary>
    public static PreflopDiagramSize GetPreflopDiagramSize(int id)
    {
        return Sizes.FirstOrDefault(x => x.Id == id);
    }

    /// <summary>
    /// Searches by Edge instead of taking the last element, so it does not depend on the sort.
    /// </summary>
    public static PreflopDiagramSize GetMaxSize()
    {
        return Sizes.WithMaxValue(x => x.Edge);
    }

    /// <summary>
    /// Relies on the constructor's ordering: the first element is the smallest edge, 26.
    /// </summary>
    public static PreflopDiagramSize GetMinSize()
    {
        return Sizes[0];
    }

    /// <summary>
    /// The edge must match a preset within IsAlmostEqual's tolerance. An unmatched edge makes
    /// FindIndex return -1, so index becomes 0 and the smallest preset is returned. The largest
    /// edge, 468, gives index 9, which equals Count, so the result is null.
    /// </summary>
    public static PreflopDiagramSize? GetNextSizeByEdge(double edge)
    {
        var index = Sizes.FindIndex(x => x.Edge.IsAlmostEqual(edge)) + 1;
        if (index >= Sizes.Count) return null;
        return Sizes[index];
    }

    /// <summary>
    /// For edge 26 the index becomes -1, and an unmatched edge gives -2; both return null.
    /// </summary>
    public static PreflopDiagramSize? GetPreviosSizeByEdge(double edge)
    {
        var index = Sizes.FindIndex(x => x.Edge.IsAlmostEqual(edge)) - 1;
        if (index < 0) return null;
        return Sizes[index];
    }

    /// <summary>
    /// Picks the preset with the smallest absolute distance. For example, edge 100 is 22 from 78
    /// and 4 from 104, so 104 wins.
    /// </summary>
    public static PreflopDiagramSize GetNearestSize(double edge)
    {
        return Sizes.WithMinValue(x => Math.Abs(edge - x.Edge));
    }
}
