/*
 * Attached properties turn WPF elements into drag sources and drop targets for the objects in
 * their DataContext. When a source's drag-initiated event fires, StartDrag asks DragDropCastHelper
 * for drag data, lets the whole window accept drags, and runs a blocking DoDragDrop while a
 * template-built adorner follows the mouse. Drop targets ask CanDrop on each DragOver and call
 * Drop on release, while window-level handlers show no-drop everywhere else. All drag state lives
 * in static fields that StartDrag fills and the handlers read, so one drag runs at a time.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
    public class DragDropController
    {
        static Window parentWnd;
        /// <summary>
        /// Despite the name, this is the mouse position relative to the window when the drag began;
        /// UpdateAdornerPosition subtracts it to get how far the mouse has moved.
        /// </summary>
        static Point mouseGrabPointRelativeToElementTopLeft;
        /// <summary>
        /// Mouse position relative to the dragged element at drag start, added back so the adorner
        /// keeps the grab's horizontal offset within the element.
        /// </summary>
        static Point leftMouseUpPointRelativeToElementTopLeft;
        /// <summary>
        /// Data of the drag in progress; null outside a drag, which makes the drop-target DragOver
        /// and Drop handlers do nothing.
        /// </summary>
        static DragInfo dragData;
        /// <summary>
        /// The window's AllowDrop before the drag, restored when StartDrag finishes.
        /// </summary>
        static bool oldAllowDrop;
        /// <summary>
        /// Created lazily on the first position update and cleared by DetachAdorner.
        /// </summary>
        static DraggedAdorner draggedAdorner;
        static FrameworkElement dragElement;
        /// <summary>
        /// Only its Y is read, as an extra vertical offset for the adorner.
        /// </summary>
        static Point dragAdornerCorrection;
        /// <summary>
        /// True for the whole of StartDrag, so a second drag-initiated event during a drag returns
        /// at once.
        /// </summary>
        static bool startedDrag;

        #region IsDragSource dependency property

        /// <summary>
        /// Any change of this value, not only to true, hooks the drag-start handlers in
        /// OnIsDragSourcePropertyChanged.
        /// </summary>
        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached("IsDragSource",
        typeof(bool), typeof(DragDropController), new PropertyMetadata(false, OnIsDragSourcePropertyChanged));

        public static bool GetIsDragSource(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDragSourceProperty);
        }

        public static void SetIsDragSource(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDragSourceProperty, value);
        }
        #endregion

        #region AdornerTemplate dependency property

        public static readonly DependencyProperty AdornerTemplateProperty =
            DependencyProperty.RegisterAttached("AdornerTemplate", typeof(DataTemplate), typeof(DragDropController), null);

        public static DataTemplate GetAdornerTemplate(DependencyObject obj)
        {
            return (DataTemplate)obj.GetValue(AdornerTemplateProperty);
        }

        public static void SetAdornerTemplate(DependencyObject obj, DataTemplate value)
        {
            obj.SetValue(AdornerTemplateProperty, value);
        }
        #endregion

        #region IsDropTarget dependency property

        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached("IsDropTarget",
        typeof(bool), typeof(DragDropController), new PropertyMetadata(false, OnIsDropTargetPropertyChanged));

        /// <summary>
        /// Only a change to true wires anything: AllowDrop plus the Drop and DragOver handlers;
        /// objects that are not FrameworkElements are ignored.
        /// </summary>
        static void OnIsDropTargetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var targetElement = d as FrameworkElement;
            if (targetElement == null) return;

            if (d != null && Equals(e.NewValue, true))
            {
                targetElement.AllowDrop = true;
                targetElement.Drop += OnDrop;
                targetElement.DragOver += OnDropTargetDragOver;
            }
        }

        /// <summary>
        /// Runs on the target before the window's DragOver handler, since the event bubbles up to
        /// the window.
        /// </summary>
        static void OnDropTargetDragOver(object sender, DragEventArgs e)
        {
            var targetElement = sender as FrameworkElement;
            UpdateAdornerPosition(e.GetPosition(parentWnd));

            if (dragData != null)
            {
                // Each data item that depends on the target reacts to hovering before CanDrop is
                // asked.
                dragData.GetDatasDependantOnDropTarget().ForEach(x => x.OnDragOver(targetElement));

                var canDrop = DragDropCastHelper.CanDrop(targetElement.DataContext, dragData);
                // A refused drop leaves the event unhandled, so it bubbles to the window's
                // OnDragOver, which sets None; an accepted one is marked handled so the window
                // handler cannot override Move.
                if (!canDrop)
                {
                    e.Effects = DragDropEffects.None;
                    return;
                }

                e.Effects = DragDropEffects.Move;
                e.Handled = true;
            }
        }

        static void OnDrop(object sender, DragEventArgs e)
        {
            // Nothing happens before any drag has been started.
            if (dragElement == null) return;

            // The adorner goes at once; the DetachAdorner call after DoDragDrop then finds nothing
            // to remove.
            DetachAdorner();

            var targetElement = sender as FrameworkElement;
            if (dragData != null)
            {
                dragData.DropPoint = e.GetPosition(targetElement);

                // DropPoint starts in the target's viewport coordinates; for a ScrollViewer it is
                // shifted by the content scroll offsets so it refers to the scrolled content.
                if (targetElement is ScrollViewer)
                {
                    dragData.DropPoint = dragData.DropPoint.Shift(((ScrollViewer)targetElement).ContentHorizontalOffset, ((ScrollViewer)targetElement).ContentVerticalOffset);
                }

                // Only a drop that CanDrop accepts reaches Drop; otherwise the event stays
                // unhandled.
                if (DragDropCastHelper.CanDrop(targetElement.DataContext, dragData))
                {
                    DragDropCastHelper.Drop(targetElement.DataContext, dragData);
                    e.Handled = true;
                }
            }
        }

        public static bool GetIsDropTarget(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDropTargetProperty);
        }

        public static void SetIsDropTarget(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDropTargetProperty, value);
        }
        #endregion

        #region IsDragging dependency property

        /// <summary>
        /// True on the source element only while StartDrag holds drag data.
        /// </summary>
        public static readonly DependencyProperty IsDraggingProperty =
            DependencyProperty.RegisterAttached("IsDragging", typeof(bool), typeof(DragDropController), new PropertyMetadata(false));

        public static bool GetIsDragging(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDraggingProperty);
        }

        public static void SetIsDragging(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDraggingProperty, value);
        }
        #endregion

        #region AdornerTemplateConverter dependency property

        public static readonly DependencyProperty AdornerTemplateConverterProperty =
    DependencyProperty.RegisterAttached("AdornerTemplateConverter", typeof(AdornerTemplateConverter), typeof(DragDropController), null);

        public static AdornerTemplateConverter GetAdornerTemplateConverter(DependencyObject obj)
        {
            return (AdornerTemplateConverter)obj.GetValue(AdornerTemplateConverterProperty);
        }

        public static void SetAdornerTemplateConverter(DependencyObject obj, AdornerTemplateConverter value)
        {
            obj.SetValue(AdornerTemplateConverterProperty, value);
        }
        #endregion

        #region RoutingStrategy dependency property

        /// <summary>
        /// Bubble by default; decides whether the bubbling or the preview drag-initiated handler
        /// starts the drag.
        /// </summary>
        public static readonly DependencyProperty RoutingStrategyProperty =
DependencyProperty.RegisterAttached("RoutingStrategy", typeof(RoutingStrategy), typeof(DragDropController), new PropertyMetadata(RoutingStrategy.Bubble));

        public static RoutingStrategy GetRoutingStrategy(DependencyObject obj)
        {
            return (RoutingStrategy)obj.GetValue(RoutingStrategyProperty);
        }

        public static void SetRoutingStrategy(DependencyObject obj, RoutingStrategy value)
        {
            obj.SetValue(RoutingStrategyProperty, value);
        }

        #endregion

        /// <summary>
        /// Both the bubbling and the tunnelling drag-initiated events are hooked, and each handler
        /// checks the element's RoutingStrategy, so only the matching one calls StartDrag.
        /// </summary>
        static void OnIsDragSourcePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            StartDragEvent.SetEnabled(o, true);

            StartDragEvent.AddDragInitiatedHandler(o, (obj, args) =>
            {
                if (GetRoutingStrategy(obj as DependencyObject) != RoutingStrategy.Bubble) return;

                StartDrag(obj.Cast<FrameworkElement>());
                args.Handled = true;
            });

            StartDragEvent.AddPreviewDragInitiatedHandler(o, (obj, args) =>
            {
                if (GetRoutingStrategy(obj as DependencyObject) != RoutingStrategy.Tunnel) return;

                StartDrag(obj.Cast<FrameworkElement>());
                args.Handled = true;
            });
        }

        #region Drag Drop Implementation
        static void StartDrag(FrameworkElement element)
        {
            if (startedDrag)
                return;

            startedDrag = true;

            dragElement = element;
            // The window becomes a drop target for the drag so it receives DragOver everywhere and
            // the adorner can follow the mouse over areas that are not targets.
            parentWnd = Window.GetWindow(dragElement);
            oldAllowDrop = parentWnd.AllowDrop;
            parentWnd.AllowDrop = true;

            mouseGrabPointRelativeToElementTopLeft = Mouse.GetPosition(parentWnd);
            leftMouseUpPointRelativeToElementTopLeft = Mouse.GetPosition(dragElement);
            // The element's DataContext decides what is dragged; with null data no drag runs and
            // only the reset below happens.
            dragData = DragDropCastHelper.GetDragData(dragElement.DataContext);

            if (dragData != null)
            {
                SetIsDragging(dragElement, true);

                parentWnd.DragEnter += OnDragEnter;
                parentWnd.DragOver += OnDragOver;
                parentWnd.DragLeave += OnDragLeave;

                try
                {
                    // DoDragDrop blocks until the drop or cancel, so everything after it is the
                    // drag's cleanup.
                    DragDrop.DoDragDrop(dragElement, dragData, DragDropEffects.All);
                    DetachAdorner();
                }
                catch (Exception ex)
                {
                    // A failure is logged, and the unsubscribing and reset below still run.
                    LogSessions.Main.LogException("in DrapDropController.StartDrag", ex);
                }

                parentWnd.DragEnter -= OnDragEnter;
                parentWnd.DragOver -= OnDragOver;
                parentWnd.DragLeave -= OnDragLeave;

                dragData = null;
            }

            parentWnd.AllowDrop = oldAllowDrop;

            SetIsDragging(dragElement, false);
            startedDrag = false;
        }

        static void OnDragEnter(object sender, DragEventArgs e)
        {
            UpdateAdornerPosition(e.GetPosition(parentWnd));

            // On entering the window every effect is allowed; DragOver narrows it afterwards.
            e.Effects = DragDropEffects.All;
            e.Handled = true;
        }

        static void OnDragOver(object sender, DragEventArgs e)
        {
            UpdateAdornerPosition(e.GetPosition(parentWnd));

            // Reached only when no drop target handled the event first, so areas outside accepting
            // targets show the no-drop cursor.
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        static void OnDragLeave(object sender, DragEventArgs e)
        {
            // Leaving does not remove the adorner; it stays until a drop or the end of the drag.
            e.Handled = true;
        }

        static void UpdateAdornerPosition(Point newPosition)
        {
            // The adorner is built on first use; with no template none is made and creation is
            // retried on the next event.
            if (draggedAdorner == null)
            {
                var template = GetAdornerTemplate(dragElement, dragData);
                if (template == null)
                {
                    return;
                }

                // The adorner goes on the layer above the window's content.
                var adornerLayer = AdornerLayer.GetAdornerLayer(parentWnd.Content as FrameworkElement);

                draggedAdorner = new DraggedAdorner(dragElement.DataContext, template, dragElement, adornerLayer);
            }

            // Example: grab at window (300,200) and element (40,10), mouse now at window
            // (350,260): xPos = 350 − 300 + 40 = 90.
            var xPos = newPosition.X - mouseGrabPointRelativeToElementTopLeft.X + leftMouseUpPointRelativeToElementTopLeft.X;

            // Subtracting half the adorner's width centres it on xPos, so a 60-wide adorner at
            // xPos 90 gets X 60; Y is the vertical move since the grab plus the correction's Y and
            // 15.
            draggedAdorner.SetPosition(xPos - draggedAdorner.ActualWidth / 2, newPosition.Y - mouseGrabPointRelativeToElementTopLeft.Y + dragAdornerCorrection.Y + 15);
        }

        static void DetachAdorner()
        {
            if (draggedAdorner != null)
            {
                draggedAdorner.Detach();
                draggedAdorner = null;
            }
        }

        static DataTemplate GetAdornerTemplate(DependencyObject d, DragInfo dragInfo)
        {
            // A converter, when set, takes precedence and picks a template from the drag data;
            // otherwise the fixed AdornerTemplate is used.
            return GetAdornerTemplateConverter(d) != null
                       ? GetAdornerTemplateConverter(d).Convert(dragInfo)
                       : GetAdornerTemplate(d);
        }
        #endregion
    }
}
