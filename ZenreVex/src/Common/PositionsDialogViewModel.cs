using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Common
{
    /// <summary>
    /// A choice of table positions (a Positions mask), one check box per seat from UTG to BB.
    /// An empty choice is 0, which the filters read as "any position".
    /// </summary>
    public class PositionsDialogViewModel : ObservableObject
    {
        private static readonly Positions[] Seats =
        {
            Positions.UTG, Positions.UTG1, Positions.UTG2, Positions.MP, Positions.MP1, Positions.MP2,
            Positions.CO, Positions.BTN, Positions.SB, Positions.BB
        };

        public PositionsDialogViewModel(Positions positions)
        {
            Items = Seats.Select(x => new PositionItemViewModel(x, (positions & x) != 0, OnItemChanged)).ToList();
        }

        public List<PositionItemViewModel> Items { get; }

        /// <summary>
        /// The chosen seats as text, e.g. "CO, BTN".
        /// </summary>
        public string Description => GetModel().GetDescription();

        public Positions GetModel()
        {
            Positions positions = 0;
            foreach (var item in Items.Where(x => x.IsSelected))
                positions |= item.Position;
            return positions;
        }

        private void OnItemChanged()
        {
            RaisePropertyChanged("Description");
        }
    }
}
