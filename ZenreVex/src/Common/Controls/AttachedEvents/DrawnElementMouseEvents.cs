/*
 * Lets an element that draws several parts itself report which part the mouse is on, as a bubbling
 * routed event. Setting Enabled attaches MouseMove and MouseLeave handlers. On each move the
 * element's IDrawnElementsHitTester finds the part under the mouse, and that part is compared with
 * the last one, kept per element in a private attached property. The event fires only when that
 * part changes to a non-null one, and leaving the element forgets the last part.
 */
using System.Windows;
using System.Windows.Input;
using ZenreVex.Common;
using ZenreVex.Common.Controls.AttachedEvents;

/// <summary>
/// Mouse events for the parts an element draws itself: once enabled on an element that is an
/// IDrawnElementsHitTester, moving the mouse onto another of its drawn parts raises
/// MouseHoverDrawnElement with that part.
/// </summary>
public static class DrawnElementMouseEvents
{
    public delegate void DrawnElementRoutedEventHandler(object sender, DrawnElementEventArgs e);

    /// <summary>
    /// Bubbles, so an ancestor can handle hovers over all its drawn parts in one place.
    /// </summary>
    public static readonly RoutedEvent MouseHoverDrawnElementEvent = EventManager.RegisterRoutedEvent(
        "MouseHoverDrawnElement", RoutingStrategy.Bubble, typeof(DrawnElementRoutedEventHandler), typeof(DrawnElementMouseEvents));

    public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached(
        "Enabled", typeof(bool), typeof(DrawnElementMouseEvents), new PropertyMetadata(false, OnEnabledChanged));

    /// <summary>
    /// The part the mouse is over, so that moving within one part raises nothing.
    /// </summary>
    private static readonly DependencyProperty HoveredElementProperty = DependencyProperty.RegisterAttached(
        "HoveredElement", typeof(object), typeof(DrawnElementMouseEvents), new PropertyMetadata(null));

    public static void SetEnabled(UIElement element, bool value)
    {
        element.SetValue(EnabledProperty, value);
    }

    public static bool GetEnabled(UIElement element)
    {
        return (bool)element.GetValue(EnabledProperty);
    }

    public static void AddMouseHoverDrawnElementHandler(UIElement element, DrawnElementRoutedEventHandler handler)
    {
        element.AddHandler(MouseHoverDrawnElementEvent, handler);
    }

    private static void OnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (!(d is UIElement element))
            return;
        // Handlers are removed before being added, so an element never holds them twice.
        element.MouseMove -= OnMouseMove;
        element.MouseLeave -= OnMouseLeave;
        if ((bool)e.NewValue)
        {
            element.MouseMove += OnMouseMove;
            element.MouseLeave += OnMouseLeave;
        }
    }

    private static void OnMouseMove(object sender, MouseEventArgs e)
    {
        var element = (UIElement)sender;
        // An element that is not a hit tester keeps the handlers but never raises the event.
        if (!(element is IDrawnElementsHitTester hitTester))
            return;
        object hovered = hitTester.GetHitedDrawnElement(e.GetPosition(element));
        object last = element.GetValue(HoveredElementProperty);
        // Equals copes with nulls: staying off every part, or moving within one part, raises
        // nothing.
        if (Equals(hovered, last))
            return;
        element.SetValue(HoveredElementProperty, hovered);
        // Moving off all parts records null without an event, so coming back to the same part
        // raises it again.
        if (hovered != null)
            element.RaiseEvent(new DrawnElementEventArgs(MouseHoverDrawnElementEvent, element, hovered));
    }

    /// <summary>
    /// Clearing the stored part means the next entry onto any part, even the last one, raises the
    /// event.
    /// </summary>
    private static void OnMouseLeave(object sender, MouseEventArgs e)
    {
        ((UIElement)sender).ClearValue(HoveredElementProperty);
    }
}
