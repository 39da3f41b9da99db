/*
 * Places WPF windows inside a monitor's working area, either through two attached bool properties
 * or through extension methods. Each path gets a working area from WorkingAreaProvider and passes
 * it, with the window's actual size, to GetPossibleTopLeftCornerArea to get the allowed top-left
 * corners. It then sets Left and Top to what GetNearestPointTo returns for the wanted position.
 * The Set… methods wait for Loaded, when ActualWidth and ActualHeight are known, while the Move…
 * methods use the current sizes at once. A separate class reports whether the current Windows
 * identity is an administrator.
 */
using System;
using System.Security.Principal;
using System.Windows;

namespace Common
{
    public static class WindowPositionHelper
    {
        /// <summary>
        /// Any change to this attached property, whatever its new value, hooks Loaded so the window
        /// is placed near the mouse on the monitor under it.
        /// </summary>
        public static readonly DependencyProperty OpenNearMouseToFitMonitorProperty =
           DependencyProperty.RegisterAttached("OpenNearMouseToFitMonitor", typeof(bool), typeof(WindowPositionHelper),
               new PropertyMetadata(false, OpenNearMouseToFitMonitorPropertyChanged));
        
        /// <summary>
        /// Any change to this property adds one more SizeChanged handler, which moves a loaded
        /// window back inside the monitor that holds its top-left corner.
        /// </summary>
        public static readonly DependencyProperty AdjustPositionToFitMonitorProperty =
           DependencyProperty.RegisterAttached("AdjustPositionToFitMonitor", typeof(bool), typeof(WindowPositionHelper),
               new PropertyMetadata(false, AdjustPositionToFitMonitorChanged));

        /// <summary>
        /// Builds the rect of top-left corners that keep a window of the given size inside
        /// workingArea. For area (0,0,1920,1040) and an 800x600 window it is (0,0,1120,440). A
        /// window larger than the area gets width or height 0, which leaves only the area's left or
        /// top edge.
        /// </summary>
        public static Rect GetPossibleTopLeftCornerArea(Rect workingArea, double wndWidth, double wndHeight)
        {
            return new Rect(
                    workingArea.X,
                    workingArea.Y,
                    Math.Max(0, workingArea.Width - wndWidth),
                    Math.Max(0, workingArea.Height - wndHeight));

        }
        
        public static bool GetOpenNearMouseToFitMonitor(DependencyObject obj)
        {
            return (bool)obj.GetValue(OpenNearMouseToFitMonitorProperty);
        }

        public static void SetOpenNearMouseToFitMonitor(DependencyObject obj, bool value)
        {
            obj.SetValue(OpenNearMouseToFitMonitorProperty, value);
        }

        /// <summary>
        /// The mouse position and monitor are read when the property changes, not when the window
        /// loads.
        /// </summary>
        static void OpenNearMouseToFitMonitorPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var mousePos = MousePositionProvider.GetMousePositionOnScreen();
            var area = WorkingAreaProvider.GetMonitorArea(mousePos);
            o.Cast<Window>().SetOpenNearPointToFitArea(area, mousePos);
        }
        
        public static bool GetAdjustPositionToFitMonitor(DependencyObject obj)
        {
            return (bool)obj.GetValue(AdjustPositionToFitMonitorProperty);
        }

        public static void SetAdjustPositionToFitMonitor(DependencyObject obj, bool value)
        {
            obj.SetValue(AdjustPositionToFitMonitorProperty, value);
        }

        static void AdjustPositionToFitMonitorChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var wnd = (Window)o;
            wnd.SizeChanged += (s, e1) =>
                {
                    // Resizes that happen before the window has loaded are ignored.
                    if (wnd.IsLoaded)
                    {
                        // The monitor is chosen by the window's current top-left corner, and the
                        // window moves to the nearest allowed corner from where it is.
                        var nearestPoint =
                            GetPossibleTopLeftCornerArea(
                                WorkingAreaProvider.GetMonitorArea(new Point(wnd.Left, wnd.Top)),
                                wnd.ActualWidth, wnd.ActualHeight).GetNearestPointTo(new Point(wnd.Left, wnd.Top));
                        wnd.Left = nearestPoint.X;
                        wnd.Top = nearestPoint.Y;
                    }
                };
        }

        /// <summary>
        /// Placement is deferred to Loaded because ActualWidth and ActualHeight are only set after
        /// layout. The top-left corner is aimed at pointToOpen within areaToFit, and the window is
        /// returned for chaining.
        /// </summary>
        public static Window SetOpenNearPointToFitArea(this Window wnd, Rect areaToFit, Point pointToOpen)
        {
            wnd.Loaded +=
               (s, e) =>
               {
                   var p = GetPossibleTopLeftCornerArea(areaToFit, wnd.ActualWidth, wnd.ActualHeight).GetNearestPointTo(pointToOpen);
                   wnd.Left = p.X;
                   wnd.Top = p.Y;
               };
            return wnd;
        }

        /// <summary>
        /// Acts at once with the current sizes, so the window must already be laid out. It uses the
        /// monitor under the mouse, not the one holding the window.
        /// </summary>
        public static void MoveWindowToFitMonitor(this Window wnd)
        {
            var p = GetPossibleTopLeftCornerArea(WorkingAreaProvider.GetMonitorAreaUnderMouse(), wnd.ActualWidth, wnd.ActualHeight).GetNearestPointTo(new Point(wnd.Left, wnd.Top));
            wnd.Left = p.X;
            wnd.Top = p.Y;
        }

        /// <summary>
        /// Captures the mouse position now but picks the monitor under the mouse only at Loaded.
        /// The aim point is the mouse moved by minus half the window's width and height, so the
        /// window's centre falls on the cursor where room allows.
        /// </summary>
        public static T SetOpenInCenterMouse<T>(this T wnd)
  where T : Window
        {
            var mousePos = MousePositionProvider.GetMousePositionOnScreen();
            wnd.Loaded +=
               (s, e) =>
               {
                   var p =
                     GetPossibleTopLeftCornerArea(WorkingAreaProvider.GetMonitorAreaUnderMouse(), wnd.ActualWidth, wnd.ActualHeight)
                     .GetNearestPointTo(mousePos.Shift(-wnd.ActualWidth / 2, -wnd.ActualHeight / 2));
                   wnd.Left = p.X;
                   wnd.Top = p.Y;
               };
            return wnd;
        }

        /// <summary>
        /// Immediate form of SetOpenInCenterMouse: the mouse, the monitor and the sizes are all
        /// read now.
        /// </summary>
        public static void MoveCenterToMouse(this Window wnd)
        {
            var mousePos = MousePositionProvider.GetMousePositionOnScreen();
            var p =
                GetPossibleTopLeftCornerArea(WorkingAreaProvider.GetMonitorAreaUnderMouse(), wnd.ActualWidth, wnd.ActualHeight)
                .GetNearestPointTo(
                    mousePos.Shift(-wnd.ActualWidth / 2, -wnd.ActualHeight / 2));

            wnd.Left = p.X;
            wnd.Top = p.Y;
        }

        /// <summary>
        /// dx and dy offset the aim point from the cursor; with the defaults the top-left corner is
        /// aimed at the cursor itself. The mouse is read again inside GetMonitorAreaUnderMouse.
        /// </summary>
        public static Window SetToOpenNearMouseToFitMonitor(this Window wnd, double dx = 0, double dy = 0)
        {
            var mousePos = MousePositionProvider.GetMousePositionOnScreen();
            var pos = new Point(mousePos.X + dx, mousePos.Y + dy);
            SetOpenNearPointToFitArea(wnd, WorkingAreaProvider.GetMonitorAreaUnderMouse(), pos);
            return wnd;
        }
    }

    public class WindowsRolesHelper
    {
        /// <summary>
        /// True only when the current Windows identity is in the built-in Administrators role.
        /// </summary>
        public static bool IsAdministrator()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
