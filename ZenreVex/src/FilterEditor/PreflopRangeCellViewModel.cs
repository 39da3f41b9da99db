/*
 * Holds one preflop grid cell: a fixed number, a label derived from that number, and a selection
 * flag the view binds to.
 */
using Common;
using ZenreVex.DataView;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// One cell of the preflop range grid, e.g. "AKs".
    /// </summary>
    public class PreflopRangeCellViewModel : ObservableObject
    {
        private bool isSelected;

        public PreflopRangeCellViewModel(int cellNmb, bool isSelected)
        {
            CellNmb = cellNmb;
            this.isSelected = isSelected;
        }

        public int CellNmb { get; }

        public string Title => CellNmb.ToPreflopCellAbbr();

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                // Every set raises a change, even when the value is the same. The constructor
                // writes the field directly, so building a cell raises none.
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
    }
}
