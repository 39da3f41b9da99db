/*
 * Attaches the diagram's adorners and converts between grid cell numbers (row*13+col, 0 to 168),
 * row/column pairs and hand abbreviations. Rank falls as the index grows, so cell 0 is AA at the
 * top-left. Cells above the diagonal (row < col) are suited and cells below it are offsuit, and
 * the abbreviation parsing follows the same layout.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView;

public static class PreflopDiagramHelper
{
    /// <summary>
    /// Does nothing when the element has no adorner layer. Otherwise both adorner types are removed
    /// first, and only those the size enables are added back.
    /// </summary>
    public static void SetAdorners(FrameworkElement diagramControl, PreflopDiagramSize size)
    {
        var adornerLayer = AdornerLayer.GetAdornerLayer(diagramControl);
        if (adornerLayer == null) return;

        diagramControl.RemoveAdornersByType(typeof(PreflopDiagramT5Lines));
        diagramControl.RemoveAdornersByType(typeof(PreflopDiagramCardsMarkers));
        if (size.ShowGridLines) adornerLayer.Add(new PreflopDiagramT5Lines(diagramControl));
        if (size.ShowCardMarkers)
        {
            adornerLayer.Add(new PreflopDiagramCardsMarkers(diagramControl));
        }
    }

    #region Helpers

    public static List<char> Suits = new List<char>()
    {'s', 'c', 'h', 'd'};

    /// <summary>
    /// For example, cell 14 gives row 1, col 1, which is "KK".
    /// </summary>
    public static string ToPreflopCellAbbr(this int cellNmb)
    {
        int row = cellNmb / 13;
        int col = cellNmb % 13;
        return ToPreflopCellAbbr(row, col);
    }

    /// <summary>
    /// ranks is low-to-high, so 12 minus an index maps 0 to A. For (0,1) the result is "AKs", and
    /// for (1,0) it is "AKo".
    /// </summary>
    public static string ToPreflopCellAbbr(int row, int col)
    {
        var ranks = "23456789TJQKA";
        string card1;
        string card2;
        var suit = "";
        if (row == col)
        {
            card1 = ranks[12 - col].ToString(CultureInfo.InvariantCulture);
            card2 = card1;
        }
        else if (row > col)
        {
            card1 = ranks[12 - col].ToString(CultureInfo.InvariantCulture);
            card2 = ranks[12 - row].ToString(CultureInfo.InvariantCulture);
            suit = "o";
        }
        else
        {
            card1 = ranks[12 - row].ToString(CultureInfo.InvariantCulture);
            card2 = ranks[12 - col].ToString(CultureInfo.InvariantCulture);
            suit = "s";
        }

        return card1 + card2 + suit;
    }

    public static int GetCellNmb(string cards)
    {
        return new PocketCards(cards).GetPreflopCellNmb();
    }

    /// <summary>
    /// Reads the rank characters at positions 0 and 1. Anything not ending in 's' counts as
    /// offsuit, so "AKs" gives cell 1 and "AKo" gives cell 13. A pair like "QQ" gives the same cell
    /// either way.
    /// </summary>
    public static int GetCellNmbFromAJs(string cards)
    {
        var allRanks = "AKQJT98765432";
        var suited = cards.EndsWith("s");
        var row = allRanks.IndexOf(cards[0]);
        var col = allRanks.IndexOf(cards[1]);
        if (suited)
        {
            return GetCellNmb(row, col);
        }

        return GetCellNmb(col, row);
    }

    public static int GetCellNmb(int row, int column)
    {
        return row * 13 + column;
    }

    /// <summary>
    /// Returns the number of card combinations per hand class: 6 for pairs, 4 for suited and 12 for
    /// offsuit.
    /// </summary>
    public static int GetCellWeight(int cellNmb)
    {
        var row = cellNmb / 13;
        var col = cellNmb % 13;
        if (row == col) return 6;
        if (row < col) return 4;
        if (row > col) return 12;

        throw new ArgumentException(cellNmb.ToString());
    }

    public static int GetColumn(int cellNmb)
    {
        return cellNmb % 13;
    }

    public static int GetRow(int cellNmb)
    {
        return cellNmb / 13;
    }

    #endregion
}
