using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.DataView;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// A choice of starting hands on the 13x13 preflop grid (169 cells, row-major, AA first; see
    /// PreflopDiagramHelper).
    /// </summary>
    public class PreflopRangeDialogViewModel : ObservableObject
    {
        public PreflopRangeDialogViewModel(IEnumerable<bool> range, object parent)
        {
            Parent = parent;
            var cells = (range ?? new bool[169]).ToList();
            Cells = Enumerable.Range(0, 169)
                .Select(x => new PreflopRangeCellViewModel(x, x < cells.Count && cells[x]))
                .ToList();
        }

        public object Parent { get; }

        public List<PreflopRangeCellViewModel> Cells { get; }

        public System.Windows.Input.ICommand ClearCommand => new RelayCommand(() => Cells.ForEach(x => x.IsSelected = false));

        /// <summary>
        /// One flag per cell, true for a chosen hand.
        /// </summary>
        public List<bool> GetModel()
        {
            return Cells.Select(x => x.IsSelected).ToList();
        }
    }
}
