/*
 * Resizable cell content exposes its resizing and highlighting bounds and its parent
 * StatsTableCellViewModel, which is reachable through the property and through SetParentCell.
 */
namespace ZenreVex.PopupHudEditor
{
    public interface IResizableCellContent
    {
        ZenreVex.Common.RectViewModel ResizingContainerBounds { get; set; }
        ZenreVex.PopupHudEditor.StatsTableCellViewModel ParentCell { get; set; }
        ZenreVex.Common.RectViewModel HighlightingRectBounds { get; set; }
        void SetParentCell(StatsTableCellViewModel vell);
    }
}
