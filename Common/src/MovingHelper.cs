/*
 * Lets a WPF element be dragged with the mouse, configured entirely through attached properties.
 * Setting Enabled to true hooks the element's Loaded event, which attaches press, move and release
 * handlers for the left or right button, either as bubbling or preview events. A press arms a drag
 * and records the screen position. Each move then shifts the element's Margin, Canvas position or
 * Window position by the pointer delta. A release disarms the drag and may raise the Moved event.
 * The drag state lives in static fields shared by every element, so only one drag is tracked at a
 * time.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Common
{
    public static class MovingHelper
    {
        /// <summary>
        /// Picks what a move changes: Grid shifts Margin, Canvas shifts Canvas.Left/Top, and
        /// Desktop shifts the Window's Left/Top. Desktop requires the element to be a Window.
        /// </summary>
        public enum ContainerTypes
        {
            Grid, Canvas, Desktop
        }

        public delegate void MovedEventHandler(object sender, MovedEventArgs args);

        public class MovedEventArgs : RoutedEventArgs
        {
            /// <summary>
            /// The move in container units: one step's delta when publishing continuously,
            /// otherwise the total for the whole drag.
            /// </summary>
            public Point Delta;
        }

        /// <summary>
        /// Direct routing means only handlers attached to the moved element itself receive the
        /// event; it does not bubble to parents.
        /// </summary>
        public static readonly RoutedEvent MovedEvent = EventManager.RegisterRoutedEvent("Moved", RoutingStrategy.Direct, typeof(MovedEventHandler), typeof(MovingHelper));

        /// <summary>
        /// Anything that is not a UIElement is silently ignored.
        /// </summary>
        public static void AddMovedHandler(DependencyObject d, MovedEventHandler handler)
        {
            if (d is UIElement)
                (d as UIElement).AddHandler(MovedEvent, handler);
        }

        public static void RemoveMovedHandler(DependencyObject d, MovedEventHandler handler)
        {
            if (d is UIElement)
                (d as UIElement).RemoveHandler(MovedEvent, handler);
        }


        /// <summary>
        /// Master switch. Turning it on only wires up handlers at the next Loaded, so the button
        /// and preview options must be set before the element loads.
        /// </summary>
        public static readonly DependencyProperty EnabledProperty =
                                DependencyProperty.RegisterAttached("Enabled",
                                typeof(bool),
                                typeof(MovingHelper),
                                new UIPropertyMetadata(false, new PropertyChangedCallback(EnabledChanged)));

        public static bool GetEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnabledProperty);
        }

        public static void SetEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(EnabledProperty, value);
        }

        public static readonly DependencyProperty MoveByLeftMouseProperty =
                                DependencyProperty.RegisterAttached("MoveByLeftMouse",
                                typeof(bool),
                                typeof(MovingHelper),
                                new PropertyMetadata(false));

        public static bool GetMoveByLeftMouse(DependencyObject obj)
        {
            return (bool)obj.GetValue(MoveByLeftMouseProperty);
        }

        public static void SetMoveByLeftMouse(DependencyObject obj, bool value)
        {
            obj.SetValue(MoveByLeftMouseProperty, value);
        }

        public static readonly DependencyProperty MoveByRightMouseProperty =
                                DependencyProperty.RegisterAttached("MoveByRightMouse",
                                typeof(bool),
                                typeof(MovingHelper),
                                new PropertyMetadata(false));

        public static bool GetMoveByRightMouse(DependencyObject obj)
        {
            return (bool)obj.GetValue(MoveByRightMouseProperty);
        }

        public static void SetMoveByRightMouse(DependencyObject obj, bool value)
        {
            obj.SetValue(MoveByRightMouseProperty, value);
        }

        /// <summary>
        /// Defaults to Grid, so elements in a Grid need no extra setting.
        /// </summary>
        public static readonly DependencyProperty ContainerTypeProperty =
                                DependencyProperty.RegisterAttached("ContainerType",
                                typeof(ContainerTypes),
                                typeof(MovingHelper),
                                new UIPropertyMetadata(ContainerTypes.Grid));

        public static ContainerTypes GetContainerType(DependencyObject obj)
        {
            return (ContainerTypes)obj.GetValue(ContainerTypeProperty);
        }

        public static void SetContainerType(DependencyObject obj, ContainerTypes value)
        {
            obj.SetValue(ContainerTypeProperty, value);
        }

        /// <summary>
        /// Defaults to true. Capture keeps MouseMove arriving while the pointer is outside the
        /// element during a fast drag.
        /// </summary>
        public static readonly DependencyProperty AllowCaptureMouseProperty =
                                DependencyProperty.RegisterAttached("AllowCaptureMouse",
                                typeof(bool),
                                typeof(MovingHelper),
                                new UIPropertyMetadata(true));

        public static bool GetAllowCaptureMouse(DependencyObject obj)
        {
            return (bool)obj.GetValue(AllowCaptureMouseProperty);
        }

        public static void SetAllowCaptureMouse(DependencyObject obj, bool value)
        {
            obj.SetValue(AllowCaptureMouseProperty, value);
        }

        /// <summary>
        /// With LeftTop, each move step is followed by a margin correction in movesaved; None
        /// leaves margins as they are.
        /// </summary>
        public static readonly DependencyProperty MarginRestrictionProperty =
                                DependencyProperty.RegisterAttached("MarginRestriction",
                                typeof(MarginRestrictionTypes),
                                typeof(MovingHelper),
                                new PropertyMetadata(MarginRestrictionTypes.None));

        public static MarginRestrictionTypes GetMarginRestriction(DependencyObject obj)
        {
            return (MarginRestrictionTypes)obj.GetValue(MarginRestrictionProperty);
        }

        public static void SetMarginRestriction(DependencyObject obj, MarginRestrictionTypes value)
        {
            obj.SetValue(MarginRestrictionProperty, value);
        }

        public static readonly DependencyProperty SubsribeOnPreviewEventsProperty =
                                DependencyProperty.RegisterAttached("SubsribeOnPreviewEvents",
                                typeof(bool),
                                typeof(MovingHelper),
                                new PropertyMetadata(false));

        public static bool GetSubsribeOnPreviewEvents(DependencyObject obj)
        {
            return (bool)obj.GetValue(SubsribeOnPreviewEventsProperty);
        }

        public static void SetSubsribeOnPreviewEvents(DependencyObject obj, bool value)
        {
            obj.SetValue(SubsribeOnPreviewEventsProperty, value);
        }

        /// <summary>
        /// When true, Moved fires on every move step with that step's delta. When false, it fires
        /// once on release with the accumulated delta.
        /// </summary>
        public static readonly DependencyProperty PublishBoolEventContinuoslyProperty =
                                DependencyProperty.RegisterAttached("PublishBoolEventContinuosly",
                                typeof(bool),
                                typeof(MovingHelper),
                                new PropertyMetadata(false));

        public static bool GetPublishBoolEventContinuosly(DependencyObject obj)
        {
            return (bool)obj.GetValue(PublishBoolEventContinuoslyProperty);
        }

        public static void SetPublishBoolEventContinuosly(DependencyObject obj, bool value)
        {
            obj.SetValue(PublishBoolEventContinuoslyProperty, value);
        }

        /// <summary>
        /// Checked at each press; a null value means the drag is always allowed.
        /// </summary>
        public static readonly DependencyProperty ConditionProperty =
                                DependencyProperty.RegisterAttached("Condition",
                                typeof(Func<bool>),
                                typeof(MovingHelper), new PropertyMetadata((PropertyChangedCallback)null));

        public static Func<bool> GetCondition(DependencyObject obj)
        {
            return (Func<bool>)obj.GetValue(ConditionProperty);
        }

        public static void SetCondition(DependencyObject obj, Func<bool> value)
        {
            obj.SetValue(ConditionProperty, value);
        }

        /// <summary>
        /// Only a change to true does anything; setting false attaches or removes nothing. Handlers
        /// are chosen when Loaded fires, reading the options at that moment.
        /// </summary>
        static void EnabledChanged(DependencyObject a, DependencyPropertyChangedEventArgs b)
        {
            FrameworkElement el = (FrameworkElement)a;

            if ((bool)b.NewValue)
            {
                el.Loaded += (s1, e1) =>
                    {
                        if (GetMoveByLeftMouse(el))
                        {
                            el.MouseLeftButtonDown += new MouseButtonEventHandler(el_MouseLeftButtonDown);
                            el.MouseLeftButtonUp += new MouseButtonEventHandler(el_MouseLeftButtonUp);
                            // When the right button is also enabled, the right-button branch below
                            // attaches MouseMove. Skipping it here keeps el_MouseMove from running
                            // twice per move.
                            if (!GetMoveByRightMouse(el))
                                el.MouseMove += new MouseEventHandler(el_MouseMove);
                        }

                        if (GetSubsribeOnPreviewEvents(el) && GetMoveByLeftMouse(el) && !GetMoveByRightMouse(el))
                        {
                            el.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(el_MouseLeftButtonDown);
                            el.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(el_MouseLeftButtonUp);
                            el.PreviewMouseMove += new MouseEventHandler(el_MouseMove);
                        }

                        if (!GetSubsribeOnPreviewEvents(el) && GetMoveByRightMouse(el))
                        {
                            // Right-button events reuse the left-button handlers, because those
                            // handlers never check which button raised them.
                            el.MouseRightButtonDown += new MouseButtonEventHandler(el_MouseLeftButtonDown);
                            el.MouseRightButtonUp += new MouseButtonEventHandler(el_MouseLeftButtonUp);
                            el.MouseMove += new MouseEventHandler(el_MouseMove);
                        }

                        if (GetSubsribeOnPreviewEvents(el) && GetMoveByRightMouse(el))
                        {
                            el.PreviewMouseRightButtonDown += new MouseButtonEventHandler(el_MouseLeftButtonDown);
                            el.PreviewMouseRightButtonUp += new MouseButtonEventHandler(el_MouseLeftButtonUp);
                            el.PreviewMouseMove += new MouseEventHandler(el_MouseMove);
                        }
                    };
            }
        }

        /// <summary>
        /// Arms a drag. The drag starts only if Enabled is still true and Condition allows it.
        /// </summary>
        static void el_MouseLeftButtonDown(object a, MouseButtonEventArgs b)
        {
            var el = a as UIElement;

            if (GetEnabled(el))
            {
                if (GetCondition(el) == null || GetCondition(el).Invoke())
                {
                    if (GetAllowCaptureMouse(el))
                        el.CaptureMouse();
                    // Screen coordinates are used so the reference point does not change as the
                    // element itself moves under the pointer.
                    mouseloc = MousePositionProvider.GetMousePositionOnScreen();
                    // Clears the total from any earlier drag so the release reports only this one.
                    savedSummaryPos = default(Point);
                    movedCode = true;
                }
            }
        }

        /// <summary>
        /// Shared drag state. savedSummaryPos is the running total of deltas for the drag, and
        /// mouseloc is the last pointer position. movedCode is true between press and release, and
        /// cmd records that at least one move step happened.
        /// </summary>
        static Point savedSummaryPos;
        static Point mouseloc;
        static bool movedCode;
        static bool cmd;

        /// <summary>
        /// Applies MarginRestriction after each step. With LeftTop, a negative Left or Top margin
        /// is passed, negated, to ShiftMargin; for example, Left of -12 gives a shift of 12 on X.
        /// It runs for every container type, but only the Margin is examined.
        /// </summary>
        static void movesaved(FrameworkElement el)
        {
            var ct = GetMarginRestriction(el);

            if (ct == MarginRestrictionTypes.LeftTop)
            {
                if (el.Margin.Left < 0)
                {
                    el.ShiftMargin(-el.Margin.Left, 0);
                }
            }

            if (ct == MarginRestrictionTypes.LeftTop)
            {
                if (el.Margin.Top < 0)
                {
                    el.ShiftMargin(0, -el.Margin.Top);
                }
            }
        }


        /// <summary>
        /// Moves the element by the pointer delta since the last event, but only while a drag is
        /// armed and the configured button is held.
        /// </summary>
        static void el_MouseMove(object a, MouseEventArgs b)
        {
            Point n = MousePositionProvider.GetMousePositionOnScreen();
            DependencyObject dep = (DependencyObject)a;

            // && binds tighter than ||, so this reads (left enabled and left pressed) or (right
            // enabled and right pressed), and a drag must also be armed.
            if ((GetMoveByLeftMouse(dep) && Mouse.LeftButton == MouseButtonState.Pressed || GetMoveByRightMouse(dep) && Mouse.RightButton == MouseButtonState.Pressed) && movedCode)
            {
                // Marks that real movement happened, so the release is treated as the end of a
                // drag rather than a plain click.
                cmd = true;

                var dx = n.X - mouseloc.X;
                var dy = n.Y - mouseloc.Y;

                var element = (FrameworkElement)a;

                // Stays null for Desktop and whenever the parent has no scale, so the raw screen
                // delta is used.
                Point? scales = null;

                var ct = GetContainerType(element);

                switch (ct)
                {

                    case ContainerTypes.Grid:
                        Grid gr = element.Parent as Grid;
                        scales = gr?.GetScaleTransform();
                        if (scales != null)
                        {
                            // Divides the screen delta by the parent's scale so the element tracks
                            // the pointer. For example, dx 10 at scale 2 shifts the margin by 5.
                            element.Margin = element.Margin.Shift(dx / scales.Value.X, dy / scales.Value.Y);
                        }
                        else
                            element.Margin = element.Margin.Shift(dx, dy);
                        break;

                    case ContainerTypes.Canvas:
                        Canvas c = element.Parent as Canvas;
                        scales = c?.GetScaleTransform();
                        if (scales == null)
                        {
                            Canvas.SetLeft(element, (Canvas.GetLeft(element) + (dx)));
                            Canvas.SetTop(element, (Canvas.GetTop(element) + (dy)));
                        }
                        else
                        {
                            Canvas.SetLeft(element, Canvas.GetLeft(element) + dx / scales.Value.X);
                            Canvas.SetTop(element, Canvas.GetTop(element) + dy / scales.Value.Y);
                        }
                        break;

                    // Window Left/Top are already in screen units, so no scaling applies here.
                    case ContainerTypes.Desktop:
                        var wn = element as Window;
                        wn.Left += dx;
                        wn.Top += dy;
                        break;

                }

                Point p;
                if (scales == null)
                    p = new Point(dx, dy);
                else
                    p = new Point(dx / scales.Value.X, dy / scales.Value.Y);

                // Adds this step's delta to the drag total that el_MouseLeftButtonUp reports when
                // not publishing continuously.
                savedSummaryPos = savedSummaryPos.Shift(p);

                movesaved(element);

                if (GetPublishBoolEventContinuosly(dep))
                {
                    element?.RaiseEvent(new MovedEventArgs() { Delta = p, RoutedEvent = MovedEvent });
                }
            }


            // Updated on every move, armed or not, so the next delta is measured from the latest
            // pointer position.
            mouseloc = n;
        }


        /// <summary>
        /// Ends a drag for either button. A release with no move step in between leaves the event
        /// unhandled and raises no Moved.
        /// </summary>
        static void el_MouseLeftButtonUp(object a, MouseButtonEventArgs b)
        {
            FrameworkElement el = a as FrameworkElement;

            if (GetAllowCaptureMouse(el))
                el.ReleaseMouseCapture();

            movedCode = false;

            if (cmd)
            {
                cmd = false;

                // In continuous mode the steps were already published, so no summary event is
                // raised here.
                if (!GetPublishBoolEventContinuosly(el))
                    el?.RaiseEvent(new MovedEventArgs() { Delta = savedSummaryPos, RoutedEvent = MovedEvent });

                // Marks the release as handled so click logic further along the route does not
                // treat the end of a drag as a click.
                b.Handled = true;
            }
        }

        /// <summary>
        /// Fluent setup for dragging a whole Window around the screen. Passing false clears only
        /// MoveByLeftMouse; el_MouseMove checks that flag on every step, so left-button moves then
        /// stop.
        /// </summary>
        public static T ToMoveWindowByLeftMouse<T>(this T wnd, bool value = true) where T : Window
        {
            if (value)
            {
                MovingHelper.SetEnabled(wnd, true);
                MovingHelper.SetMoveByLeftMouse(wnd, true);
                MovingHelper.SetContainerType(wnd, MovingHelper.ContainerTypes.Desktop);
            }
            else
                MovingHelper.SetMoveByLeftMouse(wnd, false);

            return wnd;
        }


        /// <summary>
        /// Fluent setup for right-button window dragging. It must run before the window loads,
        /// since handlers are attached at Loaded. A false argument changes nothing.
        /// </summary>
        public static T ToMoveByRightMouse<T>(this T wnd, bool condition = true) where T : Window
        {
            if (condition)
            {
                if (MovingHelper.GetEnabled(wnd) == false)
                    MovingHelper.SetEnabled(wnd, true);

                MovingHelper.SetMoveByRightMouse(wnd, true);
                MovingHelper.SetContainerType(wnd, MovingHelper.ContainerTypes.Desktop);
            }

            return wnd;
        }

    }
}
