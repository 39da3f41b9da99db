/*
 * Builds the replayer window around the ReplayerViewModel the caller passes in. The view model
 * becomes the DataContext. The seat and pot views are created in code and bound to it, and every
 * visible label is filled from the Hud resource strings. Key presses are caught in the preview
 * phase, so the arrow keys run the view model's navigation commands before the focused control
 * gets them.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ZenreVex.Replayer.Chips;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// The replayer's window. The arrow keys go through the hand: left and right one action, up
    /// and down to the previous and next hand.
    /// </summary>
    public partial class ReplayerWindow : Window
    {
        public ReplayerWindow(ReplayerViewModel viewModel)
        {
            InitializeComponent();
            // Bindings without a source, such as the pot chip bindings below, resolve against this
            // view model. ViewModel casts DataContext back to ReplayerViewModel, so DataContext
            // must stay that type.
            DataContext = viewModel;
            // Views of the program's own types are made here, not in the markup.
            SeatsItemsControl.ItemTemplate = new DataTemplate { VisualTree = new FrameworkElementFactory(typeof(ReplayerSeatView)) };
            var potChips = new ChipsView();
            // The chips view has no DataContext of its own. Once it is placed in PotChipsHost it
            // inherits the window's, so these paths read CurrentHand from the view model.
            potChips.SetBinding(ChipsView.ChipWidthProperty, new Binding("CurrentHand.ChipWidth"));
            potChips.SetBinding(ChipsView.ChipsProperty, new Binding("CurrentHand.PotChipHeaps"));
            PotChipsHost.Content = potChips;
            Title = Properties.Hud.Replayer;
            PotText.Text = Properties.Hud.Pot;
            HandsText.Text = Properties.Hud.Hands;
            PreviousHandButton.Content = Properties.Hud.PreviousHand;
            NextHandButton.Content = Properties.Hud.NextHand;
            PreviousActionButton.Content = Properties.Hud.PreviousAction;
            NextActionButton.Content = Properties.Hud.NextAction;
            ResetButton.Content = Properties.Hud.Reset;
            SkipToEndButton.Content = Properties.Hud.SkipToEnd;
            PreflopButton.Content = Properties.Hud.Preflop;
            FlopButton.Content = Properties.Hud.Flop;
            TurnButton.Content = Properties.Hud.Turn;
            RiverButton.Content = Properties.Hud.River;
            BigBlindsCheckBox.Content = Properties.Hud.ShowInBigBlinds;
            HandHistoryButton.Content = Properties.Hud.ShowHandHistory;
            FilterByTableCheckBox.Content = Properties.Hud.FilterByTable;
            FilterByVpipCheckBox.Content = Properties.Hud.FilterByPlayerVpip;
            FilterByShowdownsCheckBox.Content = Properties.Hud.FilterByPlayerShowdowns;
        }

        public ReplayerViewModel ViewModel => (ReplayerViewModel)DataContext;

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // Only the four arrow keys map to a command; any other key gives null and is left
            // alone.
            ICommand command = e.Key switch
            {
                Key.Right => ViewModel.NextActionCommand,
                Key.Left => ViewModel.PreviousActionCommand,
                Key.Down => ViewModel.NextHandCommand,
                Key.Up => ViewModel.PreviousHandCommand,
                _ => null,
            };
            // Handled is set only when a command actually ran. If the command cannot execute, the
            // key still travels on to the focused control.
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
                e.Handled = true;
            }
        }
    }
}
