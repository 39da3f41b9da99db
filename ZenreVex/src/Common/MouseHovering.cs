/*
 * Gives any UIElement or ContentElement an attached Enable switch and a delayed MouseHover event.
 * MouseEnter starts a DispatcherTimer stored on the element in a private attached property.
 * MouseLeave, or a later MouseEnter, stops and clears that timer. The first tick stops the timer
 * before raising the event, so each rest raises the event at most once.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace ZenreVex.Common
{
    /// <summary>
    /// Raises MouseHover on an element (a UIElement or a content element such as a Run) when the
    /// mouse has rested on it for the delay (400 ms unless set); leaving it earlier raises nothing.
    /// </summary>
    public static class MouseHovering
    {
        public const int DefaultDelayMs = 400;

        /// <summary>
        /// Direct routing: only handlers on the hovered element run, and its ancestors get nothing.
        /// </summary>
        public static readonly RoutedEvent MouseHoverEvent = EventManager.RegisterRoutedEvent(
            "MouseHover", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(MouseHovering));

        public static readonly DependencyProperty EnableProperty = DependencyProperty.RegisterAttached(
            "Enable", typeof(bool), typeof(MouseHovering), new PropertyMetadata(false, OnEnableChanged));

        /// <summary>
        /// Read when the mouse enters, so a change takes effect from the next entry.
        /// </summary>
        public static readonly DependencyProperty DelayMsProperty = DependencyProperty.RegisterAttached(
            "DelayMs", typeof(int), typeof(MouseHovering), new PropertyMetadata(DefaultDelayMs));

        /// <summary>
        /// One pending timer per element; null when no hover is waiting.
        /// </summary>
        private static readonly DependencyProperty TimerProperty = DependencyProperty.RegisterAttached(
            "Timer", typeof(DispatcherTimer), typeof(MouseHovering), new PropertyMetadata(null));

        public static void SetEnable(DependencyObject element, bool value) => element.SetValue(EnableProperty, value);

        public static bool GetEnable(DependencyObject element) => (bool)element.GetValue(EnableProperty);

        public static void SetDelayMs(DependencyObject element, int value) => element.SetValue(DelayMsProperty, value);

        public static int GetDelayMs(DependencyObject element) => (int)element.GetValue(DelayMsProperty);

        public static void AddMouseHoverHandler(DependencyObject element, RoutedEventHandler handler)
        {
            // Other DependencyObjects are ignored without error.
            if (element is UIElement uiElement)
                uiElement.AddHandler(MouseHoverEvent, handler);
            else if (element is ContentElement contentElement)
                contentElement.AddHandler(MouseHoverEvent, handler);
        }

        public static void RemoveMouseHoverHandler(DependencyObject element, RoutedEventHandler handler)
        {
            if (element is UIElement uiElement)
                uiElement.RemoveHandler(MouseHoverEvent, handler);
            else if (element is ContentElement contentElement)
                contentElement.RemoveHandler(MouseHoverEvent, handler);
        }

        private static void OnEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The two element types declare separate MouseEnter and MouseLeave events, so each is
            // wired on its own; removing first keeps handlers from doubling.
            if (d is UIElement uiElement)
            {
                uiElement.MouseEnter -= OnMouseEnter;
                uiElement.MouseLeave -= OnMouseLeave;
                if ((bool)e.NewValue)
                {
                    uiElement.MouseEnter += OnMouseEnter;
                    uiElement.MouseLeave += OnMouseLeave;
                }
            }
            else if (d is ContentElement contentElement)
            {
                contentElement.MouseEnter -= OnMouseEnter;
                contentElement.MouseLeave -= OnMouseLeave;
                if ((bool)e.NewValue)
                {
                    contentElement.MouseEnter += OnMouseEnter;
                    contentElement.MouseLeave += OnMouseLeave;
                }
            }
        }

        private static void OnMouseEnter(object sender, MouseEventArgs e)
        {
            var element = (DependencyObject)sender;
            // A leftover timer from an earlier entry is stopped, so the delay always counts from
            // the latest entry.
            StopTimer(element);

            // With the default 400 ms, entering at 0 ms and staying raises MouseHover at about 400
            // ms; leaving at 300 ms raises nothing.
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(GetDelayMs(element)) };
            timer.Tick += (s, a) =>
            {
                // DispatcherTimer repeats until stopped, so stopping it here makes the event fire
                // once per rest.
                StopTimer(element);
                var args = new RoutedEventArgs(MouseHoverEvent, element);
                if (element is UIElement uiElement)
                    uiElement.RaiseEvent(args);
                else if (element is ContentElement contentElement)
                    contentElement.RaiseEvent(args);
            };
            // Kept on the element so the leave handler and the next entry can find and stop it.
            element.SetValue(TimerProperty, timer);
            timer.Start();
        }

        private static void OnMouseLeave(object sender, MouseEventArgs e)
        {
            StopTimer((DependencyObject)sender);
        }

        private static void StopTimer(DependencyObject element)
        {
            var timer = (DispatcherTimer)element.GetValue(TimerProperty);
            if (timer == null)
                return;

            timer.Stop();
            // Cleared so that calling StopTimer again does nothing.
            element.SetValue(TimerProperty, null);
        }
    }
}
