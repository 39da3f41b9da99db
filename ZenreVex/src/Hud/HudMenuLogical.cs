/*
 * Builds a draggable menu control for a table HUD and keeps the menus of matching HUDs moving
 * together. GetRootView creates the view and its view model and turns on left-mouse dragging. Each
 * drag is turned by PublishNotification into a delta relative to the table's prescaled client area
 * and published as a HudMenuMoved event. EventHandler passes events from other menus to
 * MoveNotificationHandler, which shifts this menu's root view by the same relative delta.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Enums;
using ZenreVex.Hud.Helpers;
using ZenreVex.Model;
using Common;
using ZenreVex.Config;

namespace ZenreVex.Hud
{
    public partial class HudMenuLogical : FrameworkElementLogical
    {
        private readonly StatisticsViewContext context;
        public GameTypeOption GameType { get; set; }
        public int HudProfileId { get; set; }
        public ISwitchProfileDialogObserver ISwitchProfileDialogObserver { get; set; }
        public HudDeltaParams HudDeltaParams { get; set; }
        public IntPtr TableHwnd { get; set; }
        public bool IsReplayer { get; set; } = false;

        public override FrameworkElement GetRootView()
        {
            var control = new HudMenuView
            {
                DataContext = new HudMenuViewModel(GameType, HudProfileId, ISwitchProfileDialogObserver, TableHwnd),
                Background = "#01000000".ToBrush()
            };

            MovingHelper.SetEnabled(control, true);
            MovingHelper.SetContainerType(control, MovingHelper.ContainerTypes.Grid);
            MovingHelper.SetMoveByLeftMouse(control, true);
            MovingHelper.SetSubsribeOnPreviewEvents(control, true);
            // Dragging is configured to work without capturing the mouse.
            MovingHelper.SetAllowCaptureMouse(control, false);
            MovingHelper.SetPublishBoolEventContinuosly(control, true);

            // Every move report from the helper is forwarded with its sender and arguments
            // unchanged.
            MovingHelper.AddMovedHandler(control, (a, b) => { PublishNotification(a, b); });
            return control;
        }

        private void PublishNotification(object a, MovingHelper.MovedEventArgs b)
        {
            // The cast assumes the moved sender is always a FrameworkElement.
            FrameworkElement element = (FrameworkElement) a;
            var rect = context.TableHudManager?.GetTablePrescaleClientArea();
            Grid parent = element.FindParent<Grid>();
            // Nothing is published when the table area or the enclosing Grid is unavailable.
            if (rect != null && parent != null)
            {
                // The pixel delta is converted to one relative to the table rect; receivers turn
                // it back into pixels with their own table rect.
                var delta = HudMovingHelper.GetDeltaRelativeSize(rect.Value, b.Delta);
                // If the drag left the menu outside its parent grid, the delta is adjusted so the
                // menu lands back in the visible area.
                if (HudMovingHelper.IsOutParentGrid(element))
                    delta = delta.Shift(HudMovingHelper.ShiftToVisibleArea(element, rect.Value));
                Workflow.EventAggregator.GetEvent<HudMenuMoved>().Publish(new HudMenuMovedEventArgs
                {
                    HudMenuLogical = this,
                    Delta = delta
                });
            }
        }

        private void MoveNotificationHandler(HudMenuMovedEventArgs args)
        {
            HudDeltaParams deltaParams = args.HudMenuLogical.HudDeltaParams;
            // The menu ignores its own events and events whose delta parameters differ from its
            // own, apart from the replayer flag.
            if (!deltaParams.EqualsIgnoringIsReplayer(this.HudDeltaParams) || args.HudMenuLogical == this)
                return;
            // Unless the replayer sync setting is on, replayer and non-replayer menus do not
            // follow each other.
            if (!ConfigReplayer.I.SynscronizeHUDWithRealGame && IsReplayer != args.HudMenuLogical.IsReplayer)
                return;
            
            var rect = context.TableHudManager?.GetTablePrescaleClientArea();
            if (rect != null)
                HudMovingHelper.ShiftByRelativeDelta(RootView, rect.Value, args.Delta);
        }

        private void EventHandler(HudMenuMovedEventArgs args)
        {
            if(args.HudMenuLogical != this)
                MoveNotificationHandler(args);
        }
    }
}
