/*
 * Backs the HUD menu view. Two toggles mirror HUD settings and persist them to ConfigHudGeneral,
 * and a profile-switch dialog is exposed for binding. A command opens a list of recent notable
 * hands from the table given by TableHwnd. IsNotableHand is the shared filter for the command's
 * enable check and for the hands the list shows.
 */
using System.Windows.Controls;
using System.Windows.Input;
using ZenreVex.Model;
using System.Linq;
using System;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Enums;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using RelayCommand = Common.RelayCommand;

namespace ZenreVex.Hud
{
    public partial class HudMenuView : UserControl
    {
    }

    public partial class HudMenuViewModel : ObservableObject
    {
        private bool isPopupsDisabled;
        private bool isHudLocked;
        private SwitchGametypeProfileDialogViewModel<HudProfile> switchDialog;

        public IntPtr TableHwnd { get; set; }

        public bool IsPopupsDisabled
        {
            get => isPopupsDisabled;
            set
            {
                isPopupsDisabled = value;
                // The config is written and saved only when the value actually changes, whereas
                // IsHudLocked saves on every set.
                if (ConfigHudGeneral.I.DisablePopups != value)
                {
                    ConfigHudGeneral.I.DisablePopups = value;
                    ConfigHudGeneral.I.Save();
                }
                RaisePropertyChanged("IsPopupsDisabled");
            }
        }

        public bool IsHudLocked
        {
            set
            {
                isHudLocked = value;
                ConfigHudGeneral.I.IsHudLocked = value;
                ConfigHudGeneral.I.Save();
                RaisePropertyChanged("IsHudLocked");
            }
            get => isHudLocked;
        }

        public SwitchGametypeProfileDialogViewModel<HudProfile> SwitchDialog
        {
            get => switchDialog;
            set
            {
                switchDialog = value;
                RaisePropertyChanged("SwitchDialog");
            }
        }


        /// <summary>
        /// Being expression-bodied, this property creates a new RelayCommand each time it is read.
        /// </summary>
        public ICommand ShowLastHandsCommand => new RelayCommand(() =>
        {
            // The list keeps at most the first 50 notable hands in provider order, each shown from
            // the hero's point of view.
            var window = new HandListWindow(Workflow.Get<IHandsOnTableProvider>().GetLastHandsOnTable(TableHwnd)
                .Where(IsNotableHand)
                .Take(50)
                .Select(x => HandViewProps.Create(x).Player(x.Heroname).Build()).ToList())
            {
                MaxHeight = 500
            };
            window.SetOpenInCenterMouse();
            window.Show();
        }, () =>
        {
            // The command is disabled when the provider returns null or no hand passes
            // IsNotableHand.
            var hands = Workflow.Get<IHandsOnTableProvider>().GetLastHandsOnTable(TableHwnd);

            if (hands == null)
                return false;

            return hands.Any(IsNotableHand);
        });

        private bool IsNotableHand(Hand hand)
        {
            // Tournament hands and hands that reach showdown always count as notable.
            if (hand.IsTourney || hand.HasShowDown)
                return true;

            bool hasNonDecisionAction = false;
            foreach (var action in hand.GetAllActions())
            {
                // Any action larger than four big blinds makes the hand notable, checked before
                // the action type; for example, an amount of 10 with a big blind of 2 gives 5,
                // which is over 4.
                if (action.Amount / hand.BBAmount > 4)
                    return true;
                if (action.Type == ActionType.Decision)
                    continue;
                // A second non-decision action makes the hand notable, so at most one such action
                // is allowed in a hand that is not notable.
                if (hasNonDecisionAction)
                    return true;
                hasNonDecisionAction = true;
            }

            return false;
        }
    }
}
