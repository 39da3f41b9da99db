/*
 * Turns a button press followed by a mouse move past the system drag thresholds into DragInitiated
 * routed events on any element with Enabled set. Once the element loads, button handlers are
 * attached. A press stores the start point in static fields and subscribes move handlers, guarded
 * by the SubscribedToMouseMove flag. On each move IsDragEvent checks the button, the distance and
 * any IsBlocked element. The tunneling PreviewDragInitiated is raised from PreviewMouseMove, then
 * DragInitiated from MouseMove, which unsubscribes both move handlers. Releasing the button
 * unsubscribes and clears the state.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
  public class StartDragEvent
  {
    #region Events

    /// <summary>
    /// Raised once the pointer has moved far enough with the tracked button held; the tunneling
    /// preview counterpart below is raised earlier in the same move, from PreviewMouseMove.
    /// </summary>
    public static readonly RoutedEvent DragInitiatedEvent  = EventManager.RegisterRoutedEvent("DragInitiated", RoutingStrategy.Bubble, typeof( RoutedEventHandler ), typeof( StartDragEvent ));
    public static readonly RoutedEvent PreviewDragInitiatedEvent  = EventManager.RegisterRoutedEvent("PreviewDragInitiated", RoutingStrategy.Tunnel, typeof( RoutedEventHandler ), typeof( StartDragEvent ));

    #endregion

    #region Dependency Properties

    /// <summary>
    /// Checked by IsDragEvent on the element under the pointer and on the ancestor it finds, so a
    /// blocked element between the pointer and the enabled element stops drags from starting.
    /// </summary>
    public static readonly DependencyProperty IsBlockedProperty = DependencyProperty.RegisterAttached("IsBlocked", typeof( bool ), typeof( StartDragEvent ), new PropertyMetadata(false));
    /// <summary>
    /// Per-element guard so the move handlers are attached at most once, however many button-down
    /// handlers call PreviewMouseMove_Subscribe for the same press.
    /// </summary>
    public static readonly DependencyProperty SubscribedToMouseMoveProperty = DependencyProperty.RegisterAttached("SubscribedToMouseMove", typeof( bool ), typeof( StartDragEvent ), new PropertyMetadata(false));
    /// <summary>
    /// Changing this only defers wiring to the element's Loaded event.
    /// </summary>
    public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached("Enabled", typeof( bool ), typeof( StartDragEvent ), new PropertyMetadata(false, new PropertyChangedCallback(OnEnabledChanged)));
    public static readonly DependencyProperty DragByRightMouseProperty = DependencyProperty.RegisterAttached("DragByRightMouse", typeof( bool ), typeof( StartDragEvent ), new PropertyMetadata(false));

    #endregion

    /// <summary>
    /// Press state is static and so shared by every enabled element: the start point relative to
    /// the root, and whether the preview down for each button was seen.
    /// </summary>
    private static Point           mousePosition;
    private static bool mouseLeftButtonDown;
    private static bool mouseRightButtonDown;

    #region AttachedProperty access methods

    #region Events

    /// <summary>
    /// Add and Remove handler methods follow the naming pattern XAML uses for attached events;
    /// objects that are not UIElements are ignored.
    /// </summary>
    public static void AddDragInitiatedHandler( DependencyObject d,
                                                RoutedEventHandler handler )
    {
      var element = d as UIElement;
      if( element != null )
        element.AddHandler(DragInitiatedEvent, handler);
    }

    public static void AddPreviewDragInitiatedHandler( DependencyObject d,
                                                       RoutedEventHandler handler )
    {
      var element = d as UIElement;
      if( element != null )
        element.AddHandler(PreviewDragInitiatedEvent, handler);
    }

    #endregion

    public static bool GetIsBlocked( DependencyObject obj )
    {
      return (bool)obj.GetValue(IsBlockedProperty);
    }

    public static void SetIsBlocked( DependencyObject obj,
                                     bool value )
    {
      obj.SetValue(IsBlockedProperty, value);
    }

    public static bool GetSubscribedToMouseMove( DependencyObject obj )
    {
      return (bool)obj.GetValue(SubscribedToMouseMoveProperty);
    }

    public static void SetSubscribedToMouseMove( DependencyObject obj,
                                                 bool value )
    {
      obj.SetValue(SubscribedToMouseMoveProperty, value);
    }

    public static void RemoveDragInitiatedrHandler( DependencyObject d,
                                                    RoutedEventHandler handler )
    {
      var element = d as UIElement;
      if( element != null )
        element.RemoveHandler(DragInitiatedEvent, handler);
    }

    public static bool GetEnabled( DependencyObject obj )
    {
      return (bool)obj.GetValue(EnabledProperty);
    }

    public static void SetEnabled( DependencyObject obj,
                                   bool value )
    {
      obj.SetValue(EnabledProperty, value);
    }

    public static bool GetDragByRightMouse( DependencyObject obj )
    {
      return (bool)obj.GetValue(DragByRightMouseProperty);
    }

    public static void SetDragByRightMouse( DependencyObject obj,
                                            bool value )
    {
      obj.SetValue(DragByRightMouseProperty, value);
    }

    #endregion

    private static void OnEnabledChanged( DependencyObject o,
                                          DependencyPropertyChangedEventArgs e )
    {
      var el = o as FrameworkElement;

      el.Loaded += ( s,
                     e1 ) =>
                   {
                     // Read when the element loads, so DragByRightMouse must already be set then
                     // to pick the right-button handler set.
                     if( GetDragByRightMouse(el) )
                     {
                       el.MouseRightButtonDown += MouseRightButtonDown_Subscribe;
                       el.PreviewMouseRightButtonDown += PreviewMouseMove_MouseButtonDown2_1;
                       el.PreviewMouseRightButtonUp += PreviewMouseMove_MouseButtonUp2;
                     }
                     else
                     {
                       // The bubbling down handler re-records the start point and subscribes, but
                       // only the preview handler sets mouseLeftButtonDown, which IsDragEvent
                       // requires.
                       el.MouseLeftButtonDown += PreviewMouseMove_MouseButtonDown2;
                       el.PreviewMouseLeftButtonDown += PreviewMouseMove_MouseButtonDown;
                       el.PreviewMouseLeftButtonUp += PreviewMouseMove_MouseButtonUp;
                     }
                   };
    }

    private static bool IsDragEvent( object elem,
                                     MouseEventArgs e )
    {
      var sender = (UIElement)elem;
      // Start minus current position, both relative to the root. For example, a start of (100,100)
      // and a current position of (103,106) give (-3,-6), which is a drag if 6 exceeds
      // MinimumVerticalDragDistance.
      var offset = mousePosition - e.GetPosition(null);

      // The left-button branch applies in either mode; the right-button branch applies only when
      // the sender has DragByRightMouse. Each also needs the flag set by its preview press.
      if( GetDragByRightMouse(sender) && e.RightButton == MouseButtonState.Pressed && mouseRightButtonDown ||
          e.LeftButton == MouseButtonState.Pressed && mouseLeftButtonDown )
        if( Math.Abs(offset.X) > SystemParameters.MinimumHorizontalDragDistance ||
            Math.Abs(offset.Y) > SystemParameters.MinimumVerticalDragDistance )
        {
          // A blocked element directly under the pointer cancels the drag.
          if( GetIsBlocked((DependencyObject)e.OriginalSource) )
            return false;

          if( e.OriginalSource != sender && e.OriginalSource is UIElement )
          {
            // FindParent gets a predicate matching a blocked element or the sender; a blocked
            // result other than the sender cancels the drag.
            var orig =
             ( (UIElement)e.OriginalSource ).FindParent(x => GetIsBlocked(x) || Equals(x, sender));
            if( orig != null && !Equals(orig, sender) && GetIsBlocked(orig) )
              return false;
          }

          return true;
        }

      return false;
    }

    private static void PreviewMouseMove_MouseButtonDown( object a,
                                                          MouseButtonEventArgs b )
    {
      PreviewMouseMove_Subscribe(a);
      mousePosition       = b.GetPosition(null);
      mouseLeftButtonDown = true;
    }

    private static void PreviewMouseMove_MouseButtonUp( object a,
                                                        MouseButtonEventArgs b )
    {
      PreviewMouseMove_UnSubscribe(a);
      mouseLeftButtonDown = false;
      // The position goes back to the origin after release; the cleared flag is what stops
      // IsDragEvent.
      mousePosition       = new Point();
    }

    private static void PreviewMouseMove_MouseButtonDown2( object a,
                                                           MouseButtonEventArgs b )
    {
      PreviewMouseMove_Subscribe(a);
      mousePosition = b.GetPosition(null);
    }

    private static void PreviewMouseMove_MouseButtonDownOnMouseMove( object a,
                                                                     MouseEventArgs b )
    {
      // PreviewMouseMove runs before MouseMove, so PreviewDragInitiated is raised before
      // DragInitiated for the same move, tunneling from the root down to the element.
      if( IsDragEvent(a, b) )
        ( a as UIElement ).RaiseEvent(new RoutedEventArgs(PreviewDragInitiatedEvent, a));
    }

    private static void PreviewMouseMove_MouseButtonDownOnMouseMove2( object a,
                                                                      MouseEventArgs b )
    {
      if( IsDragEvent(a, b) )
      {
        ( a as UIElement ).RaiseEvent(new RoutedEventArgs(DragInitiatedEvent, a));
        // Detaching after raising stops further DragInitiated events until the next press
        // subscribes again.
        PreviewMouseMove_UnSubscribe(a);
      }
    }

    private static void MouseRightButtonDown_Subscribe( object a,
                                                        MouseButtonEventArgs b )
    {
      // The handlers were attached only if DragByRightMouse was set at load; it is checked again
      // here, so clearing it later stops new subscriptions.
      if( GetDragByRightMouse(a as DependencyObject) )
      {
        PreviewMouseMove_Subscribe(a);
        mousePosition = b.GetPosition(null);
      }
    }

    private static void PreviewMouseMove_MouseButtonDown2_1( object a,
                                                             MouseButtonEventArgs b )
    {
      if( GetDragByRightMouse(a as DependencyObject) )
        PreviewMouseMove_Subscribe(a);
      // The position and the flag are recorded even when DragByRightMouse is now off; IsDragEvent
      // then ignores the right button anyway.
      mousePosition        = b.GetPosition(null);
      mouseRightButtonDown = true;
    }

    private static void PreviewMouseMove_MouseButtonUp2( object a,
                                                         MouseButtonEventArgs b )
    {
      if( GetDragByRightMouse(a as DependencyObject) )
        PreviewMouseMove_UnSubscribe(a);
      mouseRightButtonDown = false;
      mousePosition = new Point();
    }

    private static void PreviewMouseMove_Subscribe( object a )
    {
      // The attached flag tracks subscription per element, so the two down handlers fired by one
      // press add the move handlers only once.
      if( !GetSubscribedToMouseMove((UIElement)a) )
      {
        ( (UIElement)a ).MouseMove += PreviewMouseMove_MouseButtonDownOnMouseMove2;
        ( (UIElement)a ).PreviewMouseMove += PreviewMouseMove_MouseButtonDownOnMouseMove;
        SetSubscribedToMouseMove((UIElement)a, true);
      }
    }

    private static void PreviewMouseMove_UnSubscribe( object a )
    {
      var element = (UIElement)a;
      // Without the flag check, a release on an element that was never subscribed would still try
      // to remove the handlers; the check keeps the flag consistent with the real subscriptions.
      if( GetSubscribedToMouseMove(element) )
      {
        element.MouseMove -= PreviewMouseMove_MouseButtonDownOnMouseMove2;
        element.PreviewMouseMove -= PreviewMouseMove_MouseButtonDownOnMouseMove;
        SetSubscribedToMouseMove(element, false);
      }
    }
  }
}
