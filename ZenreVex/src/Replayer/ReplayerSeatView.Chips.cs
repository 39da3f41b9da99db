using System.Windows;
using System.Windows.Data;

namespace ZenreVex.Replayer
{
    public partial class ReplayerSeatView
    {
        /// <summary>The chips of the seat's bet, drawn in the place the markup keeps for them.</summary>
        private void OnBetChipsHostLoaded(object sender, RoutedEventArgs e)
        {
            if (BetChipsHost.Content != null)
                return;

            var chips = new Chips.ChipsView();
            chips.SetBinding(Chips.ChipsView.ChipWidthProperty, new Binding(nameof(ReplayerSeatViewModel.ChipWidth)));
            chips.SetBinding(Chips.ChipsView.ChipsProperty, new Binding(nameof(ReplayerSeatViewModel.ChipHeaps)));
            BetChipsHost.Content = chips;
        }
    }
}
