using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Common
{
    /// <summary>
    /// Chooses seats, from UTG to BB; the model is the chosen seats as flags (None when no seat is
    /// chosen). Choosing or clearing a seat raises PropertyChanged of Positions.
    /// </summary>
    public class PositionsDialogViewModel : ViewModelBase<Positions>
    {
        /// <summary>
        /// The seats in the order of the table, as the dialog shows them.
        /// </summary>
        private static readonly Positions[] Seats =
        {
            Poker.Positions.UTG, Poker.Positions.UTG1, Poker.Positions.UTG2, Poker.Positions.MP, Poker.Positions.MP1, Poker.Positions.MP2,
            Poker.Positions.CO, Poker.Positions.BTN, Poker.Positions.SB, Poker.Positions.BB
        };

        private List<PositionSelectionViewModel> _positions;

        public PositionsDialogViewModel(Positions playerPositions) : base(playerPositions)
        {
        }

        public List<PositionSelectionViewModel> Positions
        {
            get => _positions;
            private set
            {
                _positions = value;
                RaisePropertyChanged(nameof(Positions));
            }
        }

        /// <summary>
        /// "UTG, BTN", or empty when no seat is chosen.
        /// </summary>
        public string Description => GetModel() == Poker.Positions.None ? string.Empty : GetModel().ToStringRepresentation();

        public override void SetModel(Positions model)
        {
            Model = model;
            Positions = Seats.Select(x => new PositionSelectionViewModel(x, (model & x) == x && x != Poker.Positions.None, OnSelectionChanged)).ToList();
        }

        public override Positions GetModel(Positions model)
        {
            return Positions.Where(x => x.IsSelected).Aggregate(Poker.Positions.None, (all, x) => all | x.Position);
        }

        private void OnSelectionChanged()
        {
            RaisePropertyChanged(nameof(Positions));
            RaisePropertyChanged(nameof(Description));
        }
    }
}
