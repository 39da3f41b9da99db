using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Render ready data layout for one cell in preflop diagram.
    /// </summary>
    public partial class PreflopDiagramCellRenderData
    {
        /// <summary>
        /// <c>true</c> for preflop raise diagram, <c>false</c> for call preflop diagram and <c>null</c> for join preflop diagram.
        /// </summary>
        private readonly bool? isRaiseFilter;

        /// <summary>
        /// cell background white
        /// </summary>
        [PublicAPI]
        private const string cellBackgroundWhite = "White";

        /// <summary>
        /// Hand's count string color for white background
        /// </summary>
        private const string HandsCountWhiteBackground = "White";

        /// <summary>
        /// <c>true</c> for preflop raise diagram, <c>false</c> for call preflop diagram and <c>null</c> for join preflop diagram.
        /// </summary>
        public bool? IsRaiseFilter => this.isRaiseFilter;

        /// <summary>
        /// First cell number (1-169).
        /// </summary>
        public int CellNmb => PreflopDiagramHelper.GetCellNmb(this.Row, this.Column);

        /// <summary>
        /// Ids of the raise hands in this cell.
        /// </summary>
        [CanBeNull]
        [PublicAPI]
        public List<int> RaiseHands;

        /// <summary>
        /// Ids of the call hands in this cell.
        /// </summary>
        [CanBeNull]
        [PublicAPI]
        public List<int> CallHands;

        /// <summary>
        /// Player which was used for filling this cell. Can be null if filled for sample diagram
        /// </summary>
        [CanBeNull]
        [PublicAPI]
        public NicknameRoom Player;

        /// <summary>
        /// <c>true</c> if this cell is double cell, false otherwise
        /// </summary>
        [PublicAPI]
        public bool IsDoubleCell;

        /// <summary>
        /// <c>true</c> if this cell contains only raise hands, <c>false</c> otherwise.
        /// </summary>
        [PublicAPI]
        public bool IsRaiseOnlyCell;

        /// <summary>
        /// <c>true</c> if this cell contains only call hands, <c>false</c> otherwise.
        /// </summary>
        [PublicAPI]
        public bool IsCallOnlyCell;

        /// <summary>
        /// Colors for call cell for non join diagram getted from color ranges.
        /// </summary>
        [CanBeNull]
        [PublicAPI]
        public string CallColor;

        /// <summary>
        /// Colors for raise cell for non join diagram getted from color ranges.
        /// </summary>
        [CanBeNull]
        [PublicAPI]
        public string RaiseColor;

        /// <summary>
        /// Hand's count string
        /// </summary>
        [CanBeNull]
        public string CallHandsCountString;

        /// <summary>
        /// Hand's count string
        /// </summary>
        [CanBeNull]
        public string RaiseHandsCountString;

        /// <summary>
        /// Count hands string will be written by this color
        /// </summary>
        [CanBeNull]
        public string CallHandsCountBrush;

        /// <summary>
        /// Count hands string will be written by this color
        /// </summary>
        [CanBeNull]
        public string RaiseHandsCountBrush;

        /// <summary>
        /// Preflop diagram count field size in pt
        /// </summary>
        public double RaiseHandsCountFontSize;

        /// <summary>
        /// Preflop diagram count field size in pt
        /// </summary>
        public double CallHandsCountFontSize;

        /// <summary>
        /// Number of column (0..12)
        /// </summary>
        public int Column;

        /// <summary>
        /// Number of row (0..12)
        /// </summary>
        public int Row;

        /// <summary>
        /// Diagram size type (can be left, right, up or down)
        /// </summary>
        [CanBeNull]
        [PublicAPI]
        public PreflopDiagramSize Size;

        /// <summary>
        /// Cell height in pixels.
        /// </summary>
        public double CellEdge;

        /// <summary>
        /// True if this cell has at least 1 hand in it calls or raises, false otherwise
        /// </summary>
        [PublicAPI]
        public bool HasDataToExport;

        /// <summary>
        /// All hands count in one filter
        /// </summary>
        public int BaseFilterHandsCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // null means the join diagram, which counts raise and call hands together.
                bool? raiseFilter = this.IsRaiseFilter;
                if (!raiseFilter.HasValue)
                {
                    var raiseCount = this.RaiseHands?.Count;
                    var callCount = this.CallHands?.Count;
                    // If either list is null, the join count is 0, even when the other list has
                    // hands.
                    return raiseCount.HasValue && callCount.HasValue ? raiseCount.Value + callCount.Value : 0;
                }
                // In the call diagram only the call hands count, and a null list counts as 0.
                if (!raiseFilter.Value)
                    return this.CallHands?.Count ?? 0;

                return this.RaiseHands?.Count ?? 0;
            }
        }

        /// <summary>
        /// Returns all hands included in this cell in one filter
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        [PublicAPI]
        public IEnumerable<int> GetAllHandsIds()
        {
            // Call ids are always yielded before raise ids. A null list is skipped, so the
            // sequence may be empty but is never null.
            if (this.CallHands != null)
            {
                // The sequence is built lazily, so changes to either list before enumeration are
                // reflected.
                foreach (int handsId in this.CallHands)
                {
                    yield return handsId;
                }
            }

            // Ids that appear in both lists are yielded twice.
            if (this.RaiseHands != null)
            {
                foreach (int handsId in this.RaiseHands)
                {
                    yield return handsId;
                }
            }
        }

        /// <summary>
        /// Returns the maximum len string of value in hands' count field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        private string GetTrimedValue(int value, bool wideMode)
        {
            // Wide mode switches to "∞" from 1000 on, otherwise from 10000. For example, 1500
            // gives "∞" in wide mode and "1500" in normal mode.
            if (value >= 1000 && (wideMode || value >= 10000))
                return "∞";

            // Invariant culture keeps the digits free of group separators, so the length limit
            // above holds.
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
