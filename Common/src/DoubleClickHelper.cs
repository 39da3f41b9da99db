/*
 * Turns a double click on an element into a command call and an observer notification, set up
 * through attached properties. Setting a non-null Command or DoubleClickObserver switches Enabled
 * on. The Enabled callback then hooks the preview left or right button-down event, depending on
 * ByRightClick. On the second click of a press sequence, the handler runs the command with
 * CommandParameter, notifies the observer and marks the event handled. ByRightClick must already
 * be set when Enabled turns true, because it is read only at that moment.
 */
using System.Windows;
using System.Windows.Input;

namespace Common
{
    public class DoubleClickHelper
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command", typeof (ICommand),
                typeof (DoubleClickHelper), new PropertyMetadata(null, new PropertyChangedCallback((a, b) =>
                {
                    // Enabled is set here only if it is still false, so the mouse handler is
                    // attached through the Enabled callback rather than from this callback.
                    if (b.NewValue != null && !GetEnabled(a))
                    {
                        SetEnabled(a, true);
                    }
                })));

        public static ICommand GetCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(CommandProperty);
        }

        public static void SetCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(CommandProperty, value);
        }

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter", typeof (object),
                typeof (DoubleClickHelper), new PropertyMetadata(null));

        public static object GetCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameterProperty, value);
        }

        public static readonly DependencyProperty EnabledProperty =
            DependencyProperty.RegisterAttached("Enabled", typeof (bool),
                typeof (DoubleClickHelper), new PropertyMetadata(false, new PropertyChangedCallback((a, b) =>
                {
                    if ((bool) b.NewValue)
                    {
                        var el = (FrameworkElement) a;
                        // ByRightClick is read once, when Enabled becomes true. Changing it
                        // afterwards does not move the handler to the other button.
                        if (!GetByRightClick(a))
                            el.PreviewMouseLeftButtonDown += (s, e1) =>
                            {
                                // ClickCount is 2 only on the second press of a double click. A
                                // third rapid press reports 3 and is ignored.
                                if (e1.ClickCount == 2)
                                {
                                    // Command, parameter and observer are looked up at click time,
                                    // so values set after enabling still take effect. Either one
                                    // may be null and is then skipped.
                                    GetCommand(el)?.Execute(GetCommandParameter(el));
                                    GetDoubleClickObserver(el)?.OnDoubleClick();
                                    // Marking the preview event handled stops the matching
                                    // bubbling button-down event from reaching handlers that do
                                    // not ask for handled events.
                                    e1.Handled = true;
                                }
                            };
                        else
                            el.PreviewMouseRightButtonDown += (s, e1) =>
                            {
                                if (e1.ClickCount == 2)
                                {
                                    GetCommand(el)?.Execute(GetCommandParameter(el));
                                    GetDoubleClickObserver(el)?.OnDoubleClick();
                                    e1.Handled = true;
                                }
                            };
                    }
                })));

        public static bool GetEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnabledProperty);
        }

        public static void SetEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(EnabledProperty, value);
        }

        public static readonly DependencyProperty DoubleClickObserverProperty =
            DependencyProperty.RegisterAttached("DoubleClickObserver", typeof (IDoubleClickObserver),
                typeof (DoubleClickHelper), new PropertyMetadata(null, new PropertyChangedCallback((a, b) =>
                {
                    if (b.NewValue != null && !GetEnabled(a))
                    {
                        SetEnabled(a, true);
                    }
                })));

        public static IDoubleClickObserver GetDoubleClickObserver(DependencyObject obj)
        {
            return (IDoubleClickObserver)obj.GetValue(DoubleClickObserverProperty);
        }

        public static void SetDoubleClickObserver(DependencyObject obj, IDoubleClickObserver value)
        {
            obj.SetValue(DoubleClickObserverProperty, value);
        }

        /// <summary>
        /// False, the default, selects the left button.
        /// </summary>
        public static readonly DependencyProperty ByRightClickProperty =
            DependencyProperty.RegisterAttached("ByRightClick", typeof (bool),
                typeof (DoubleClickHelper), new PropertyMetadata(false));

        public static bool GetByRightClick(DependencyObject obj)
        {
            return (bool)obj.GetValue(ByRightClickProperty);
        }

        public static void SetByRightClick(DependencyObject obj, bool value)
        {
            obj.SetValue(ByRightClickProperty, value);
        }
    }
}
