/*
 * Runs a command when a chosen event fires on a FrameworkElement, configured through attached
 * properties. When Command goes from null to a value, a Loaded handler is added. On load, that
 * handler attaches to the event named by EventType, which defaults to MouseEnter, and sets
 * Subscribed so the attachment happens only once. At event time the handlers read Command and
 * CommandParameter from the sender and execute only when CanExecute allows it. EventType must be
 * set before the element loads.
 */
using System.Windows;

namespace Common
{
    public class EventToCommand
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command", typeof(System.Windows.Input.ICommand),
                typeof(EventToCommand), new PropertyMetadata(null, new PropertyChangedCallback((d, e) =>
                    {
                        var element = d as FrameworkElement;

                        // The OldValue check means swapping one command for another adds no
                        // further Loaded handler. Clearing the command and setting it again does
                        // add one, but the Subscribed check below keeps a single event
                        // subscription.
                        if (element != null && e.OldValue == null) //Only execute once.
                        {
                            if (e.NewValue != null && !GetSubscribed(element))
                                element.Loaded += (s, e1) =>
                                    {
                                        // Loaded can fire again, for example when the element
                                        // re-enters the tree, so Subscribed prevents attaching
                                        // DoCommand twice. If the command was cleared before load,
                                        // nothing is attached yet, and a later Loaded can still
                                        // subscribe.
                                        if (GetCommand(element) == null || GetSubscribed(element))
                                            return;

                                        SetSubscribed(element, true);

                                        // EventType is read here, at first load. An enum value
                                        // with no case below leaves Subscribed true with no event
                                        // attached.
                                        switch (GetEventType((System.Windows.FrameworkElement) s))
                                        {
                                            case EventToCommandEventTypes.MouseEnter:
                                                element.MouseEnter += DoCommand;
                                                break;
                                            case EventToCommandEventTypes.MouseLeftButtonDown:
                                                element.MouseLeftButtonDown += DoCommand;
                                                break;
                                            case EventToCommandEventTypes.MouseLeave:
                                                element.MouseLeave += DoCommand;
                                                break;
                                            case EventToCommandEventTypes.LostFocus:
                                                // PreviewLostKeyboardFocus tunnels, so this also
                                                // runs when a descendant of the element loses
                                                // keyboard focus.
                                                element.PreviewLostKeyboardFocus += DoCommand_KB;
                                                break;
                                        }
                                    };
                        }
                    })
                )
            );

        public static System.Windows.Input.ICommand GetCommand(DependencyObject obj)
        {
            return (System.Windows.Input.ICommand)obj.GetValue(CommandProperty);
        }

        public static void SetCommand(DependencyObject obj, System.Windows.Input.ICommand value)
        {
            obj.SetValue(CommandProperty, value);
        }

        public static readonly DependencyProperty EventTypeProperty =
            DependencyProperty.RegisterAttached("EventType", typeof (EventToCommandEventTypes),
                typeof (EventToCommand),
                new PropertyMetadata(EventToCommandEventTypes.MouseEnter));

        public static EventToCommandEventTypes GetEventType(DependencyObject obj)
        {
            return (EventToCommandEventTypes) obj.GetValue(EventTypeProperty);
        }

        public static void SetEventType(DependencyObject obj, EventToCommandEventTypes value)
        {
            obj.SetValue(EventTypeProperty, value);
        }

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter", typeof(object),
                typeof(EventToCommand), new PropertyMetadata(null));

        public static object GetCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameterProperty, value);
        }

        /// <summary>
        /// Marks that an event has already been attached, so that repeated Loaded events skip the
        /// switch.
        /// </summary>
        public static readonly DependencyProperty SubscribedProperty =
            DependencyProperty.RegisterAttached("Subscribed", typeof (bool),
                typeof (EventToCommand), new PropertyMetadata(false));

        public static bool GetSubscribed(DependencyObject obj)
        {
            return (bool)obj.GetValue(SubscribedProperty);
        }

        public static void SetSubscribed(DependencyObject obj, bool value)
        {
            obj.SetValue(SubscribedProperty, value);
        }

        /// <summary>
        /// This adapts the keyboard-focus event signature to the shared command call below.
        /// </summary>
        static void DoCommand_KB(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            DoCommand(GetCommand(sender as UIElement), GetCommandParameter(sender as UIElement));
        }

        static void DoCommand(object sender, System.Windows.Input.MouseEventArgs e)
        {
            DoCommand(GetCommand(sender as UIElement), GetCommandParameter(sender as UIElement));
        }

        /// <summary>
        /// The command runs only if it is non-null and CanExecute returns true for the same
        /// parameter; otherwise the event is ignored.
        /// </summary>
        static void DoCommand(System.Windows.Input.ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }
    }
}
