using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Common;
using MaterialGglDesign;

namespace ZenreVex.Common
{
    /// <summary>
    /// Panel that lays out children in balanced horizontal rows or a single vertical stack, and
    /// lets a child be dragged to a new position. During a drag only Margin values change. The real
    /// reorder happens once, through ParentItemsControl.MoveItem, after the release animation
    /// completes.
    /// </summary>
    public class ChromePanel : Panel
    {
        private List<ChromeSlot> slots;
        private FrameworkElement draggedElement;
        private Point draggedMouseStart;
        private Point draggedElementStart;
        private bool initiateDrag;
        /// <summary> Last end mouse position. </summary>
        private Point mouseEnd;
        private bool mouseCaptured;

        #region Dependency properties

        /// <summary>
        /// Orientation.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation",
            typeof(Orientation),
            typeof(ChromePanel),
            new PropertyMetadata(Orientation.Horizontal));

        #endregion

        #region Child elements changed event

        /// <summary>
        /// Called when visual children changed.
        /// </summary>
        /// <param name="visualAdded">The visual added.</param>
        /// <param name="visualRemoved">The visual removed.</param>
        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);

            if (visualAdded != null)
            {
                // Each added child is enabled as a drag source, and its drag-initiated event
                // starts a reorder drag on this panel.
                StartDragEvent.SetEnabled(visualAdded, true);
                StartDragEvent.AddDragInitiatedHandler(visualAdded, Child_DragInitiated);
            }
        }

        #endregion

        #region Mouse events

        /// <summary>
        /// Finish dragging when mouse left button is released.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            if (initiateDrag) FinishDragging();
        }

        /// <summary>
        /// Executes drag with moved mouse.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            ExecuteDrag(e.GetPosition(this));
        }

        #endregion

        private void Child_DragInitiated(object sender, RoutedEventArgs e)
        {
            // Ignores a new drag start while one is already running.
            if (!initiateDrag && !mouseCaptured) StartDragging(Mouse.GetPosition(this), sender as FrameworkElement);
        }

        /// <summary>
        /// Starts dragging the element.
        /// </summary>
        /// <param name="position">The position of start mouse.</param>
        /// <param name="draggedElement">The dragged element.</param>
        private void StartDragging(Point position, FrameworkElement draggedElement)
        {
            this.draggedElement = draggedElement;
            slots = GetElementSlots(this.draggedElement);
            // Capture keeps mouse moves coming to the drag even when the pointer leaves the
            // element.
            this.draggedElement.CaptureMouse();
            // Raises the dragged element above its neighbours while they slide underneath it.
            Panel.SetZIndex(this.draggedElement, 250);
            draggedMouseStart = position;
            // The grab point inside the element is used to stop the element from passing the panel
            // edges.
            draggedElementStart = this.TranslatePoint(draggedMouseStart, this.draggedElement);
            mouseEnd = draggedMouseStart;
            initiateDrag = true;
        }

        /// <summary>
        /// Finishes dragging and rearrange elements.
        /// </summary>
        private void FinishDragging()
        {
            // Repeated calls after release do nothing. mouseCaptured stays true until the
            // snap-back animation finishes.
            if (!initiateDrag) return;
            mouseCaptured = true;
            initiateDrag = false;
            draggedElement.ReleaseMouseCapture();
            // Exactly one slot is flagged as the initiator, namely the one whose child equals
            // draggedElement. First throws if none is flagged.
            var draggedSlot = slots.First(x => x.IsDragInitiatorSlot);

            // Animates the dragged element into the slot it now occupies. The item is only moved
            // in the owning list once this animation completes.
            AnimationTimeline finishStoryboard = ArrangeElement(draggedElement, draggedSlot.GetMarginFromInitialBounds());
            finishStoryboard.Completed += (s, e) =>
            {
                Panel.SetZIndex(draggedElement, 0);
                // Move items in the items control.
                ParentItemsControl.MoveItem(draggedSlot.InitialIndex, draggedSlot.CurrentIndex, draggedSlot.Bounds);
                foreach (var item in Children) ((FrameworkElement)item).Margin = new Thickness();
                mouseCaptured = false;
            };
        }

        /// <summary>
        /// Executes dragging the element.
        /// </summary>
        /// <param name="currentPosition">The current mouse position.</param>
        private void ExecuteDrag(Point currentPosition)
        {
            if (!initiateDrag) return;

            // If mouse button is up finish the dragging.
            if (Mouse.LeftButton != MouseButtonState.Pressed)
                FinishDragging();

            // Delta since the previous accepted mouse position, not since the drag started.
            // Neighbours are swapped only when their centre falls inside this latest step.
            double deltaX = currentPosition.X - mouseEnd.X;
            var deltaY = currentPosition.Y - mouseEnd.Y;

            // Get actual dragged element bounds.
            var slot = GetElementBounds(draggedElement);
            Thickness newMargin = new Thickness();

            // If panel is horizontal.
            if (Orientation == Orientation.Horizontal)
            {
                // Equal and opposite left and right margins shift the element by the mouse offset
                // without changing its arranged width.
                newMargin = new Thickness(currentPosition.X - draggedMouseStart.X, 0, draggedMouseStart.X - currentPosition.X, 0);
                // When a move would leave the panel, the method returns before mouseEnd is
                // updated. The next delta is then measured from the last position that was inside.
                if (currentPosition.X - draggedElementStart.X <= 0) return; // prevents from element to go outside the left edge of panel
                if (currentPosition.X + draggedElement.ActualWidth - draggedElementStart.X >= ActualWidth) return; // prevents from element to go outside the right edge of panel

                // Despite the variable names, these hold the dragged element's current right edge
                // and left edge. The vertical branch likewise uses top and bottom.
                double initialIndex = slot.TopRight.X;
                double initialCenter = slot.X;

                // Check all slots expect dragged element slot.
                foreach (var item in slots.Where(x => !x.IsDragInitiatorSlot).ToList())
                {
                    if (deltaX > 0)
                    {
                        if (initialIndex < item.BoundsCenter.X &&
                            item.BoundsCenter.X <= initialIndex + deltaX)
                        {
                            NarrowLeft(item);
                        }
                        continue;
                    }
                    if (initialCenter + deltaX <= item.BoundsCenter.X &&
                        item.BoundsCenter.X < initialCenter)
                    {
                        WidenRight(item);
                    }
                }
            }
            // Else if panel is vertical.
            else if (Orientation == Orientation.Vertical)
            {
                newMargin = new Thickness(0, currentPosition.Y - draggedMouseStart.Y, 0, draggedMouseStart.Y - currentPosition.Y);
                if (currentPosition.Y - draggedElementStart.Y <= 0) return; // prevents from element to go outside the top edge of panel
                if (currentPosition.Y + draggedElement.ActualHeight - draggedElementStart.Y >= ActualHeight) return; // prevents from element to go outside the bottom edge of panel

                double initialIndex = slot.Y;
                double initialCenter = slot.BottomRight.Y;

                // Check all slots expect dragged element slot.
                foreach (var item in slots.Where(x => !x.IsDragInitiatorSlot).ToList())
                {
                    if (deltaY > 0)
                    {
                        if (initialCenter < item.BoundsCenter.Y &&
                            item.BoundsCenter.Y <= initialCenter + deltaY)
                        {
                            WidenBottom(item);
                        }
                        continue;
                    }
                    if (initialIndex + deltaY <= item.BoundsCenter.Y &&
                        item.BoundsCenter.Y < initialIndex)
                    {
                        NarrowTop(item);
                    }
                }
            }
            draggedElement.Margin = newMargin;
            mouseEnd = currentPosition; // Rememeber last mouse position.
        }

        /// <summary>
        /// Gets all visible elements slots.
        /// Slot count equals visible element count.
        /// </summary>
        /// <param name="draggedElement">The dragged element.</param>
        /// <returns>List of slots.</returns>
        private List<ChromeSlot> GetElementSlots(FrameworkElement draggedElement)
        {
            List<ChromeSlot> slotsList = new List<ChromeSlot>();
            int slotIndex = 0;
            // Collapsed children get slots too, so slot indexes match Children indexes.
            foreach (FrameworkElement child in Children)
            {
                var slot = new ChromeSlot() { InitialIndex = slotIndex, CurrentIndex = slotIndex, Bounds = GetElementBounds(child), InitialBounds = GetElementBounds(child), IsDragInitiatorSlot = child.Equals(draggedElement), Item = child };
                slotsList.Add(slot);
                slotIndex++;
            }
            return slotsList;
        }

        #region Manipulating Children
        /// <summary>
        /// Moves a slot one place to the right, past its neighbour. The neighbour takes over the
        /// slot's old X position. The slot then animates toward its new bounds relative to its
        /// initial bounds. This requires a following slot, and throws on the last one.
        /// </summary>
        private void WidenRight(ChromeSlot slot)
        {
            // Move element - widen slot.
            slot.CurrentIndex++;
            var nextIndex = slots.IndexOf(slot);
            var next = slots[nextIndex + 1];
            next.CurrentIndex--;
            // Switch slot order.
            slots.Remove(slot);
            slots.Insert(nextIndex + 1, slot);
            // Rearrange.
            var initialX = slot.Bounds.X;
            next.Bounds = new Rect(initialX, next.Bounds.Y, next.Bounds.Width, next.Bounds.Height);
            slot.Bounds = new Rect(initialX + next.Bounds.Width, slot.Bounds.Y, slot.Bounds.Width, slot.Bounds.Height);
            ArrangeElement(slot.Item, slot.GetMarginFromInitialBounds());
        }

        /// <summary>
        /// Mirror of WidenRight. The slot moves one place left, and the previous slot shifts right
        /// by this slot's width. This requires a preceding slot.
        /// </summary>
        private void NarrowLeft(ChromeSlot slot)
        {
            // Move element - narrow slot.
            slot.CurrentIndex--;
            var previousIndex = slots.IndexOf(slot);
            var previous = slots[previousIndex - 1];
            previous.CurrentIndex++;
            // Switch slot order.
            slots.Remove(slot);
            slots.Insert(previousIndex - 1, slot);
            // Rearrange.
            var initialX = previous.Bounds.X;
            previous.Bounds = new Rect(initialX + slot.Bounds.Width, previous.Bounds.Y, previous.Bounds.Width, previous.Bounds.Height);
            slot.Bounds = new Rect(initialX, slot.Bounds.Y, slot.Bounds.Width, slot.Bounds.Height);
            ArrangeElement(slot.Item, slot.GetMarginFromInitialBounds());
        }

        /// <summary>
        /// Moves a slot one place up in the list and index, and pushes the previous slot down by
        /// this slot's height.
        /// </summary>
        private void WidenBottom(ChromeSlot slot)
        {
            // Move element - widen slot.
            slot.CurrentIndex--;
            var previousIndex = slots.IndexOf(slot);
            var previous = slots[previousIndex - 1];
            previous.CurrentIndex++;
            // Switch slot order.
            slots.Remove(slot);
            slots.Insert(previousIndex - 1, slot);
            // Rearrange.
            var initialY = previous.Bounds.Y;
            previous.Bounds = new Rect(previous.Bounds.X, initialY + slot.Bounds.Height, previous.Bounds.Width, previous.Bounds.Height);
            slot.Bounds = new Rect(slot.Bounds.X, initialY, slot.Bounds.Width, slot.Bounds.Height);
            ArrangeElement(slot.Item, slot.GetMarginFromInitialBounds());
        }

        /// <summary>
        /// Moves a slot one place down in the list and index. The next slot takes over this slot's
        /// old Y position.
        /// </summary>
        private void NarrowTop(ChromeSlot slot)
        {
            // Move element - narrow slot.
            slot.CurrentIndex++;
            var nextIndex = slots.IndexOf(slot);
            var next = slots[nextIndex + 1];
            next.CurrentIndex--;
            // Switch slot order.
            slots.Remove(slot);
            slots.Insert(nextIndex + 1, slot);
            // Rearrange.
            var initialY = slot.Bounds.Y;
            next.Bounds = new Rect(next.Bounds.X, initialY, next.Bounds.Width, next.Bounds.Height);
            slot.Bounds = new Rect(slot.Bounds.X, initialY + next.Bounds.Height, slot.Bounds.Width, slot.Bounds.Height);
            ArrangeElement(slot.Item, slot.GetMarginFromInitialBounds());
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Gets the child of this panel that contains the source of the mouse event.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        /// <returns></returns>
        private FrameworkElement GetEventChild(MouseButtonEventArgs e)
        {
            DependencyObject element = e.OriginalSource as DependencyObject;
            // Climbs from the hit element to the direct child of this panel. Returns null when the
            // source is outside the children.
            while (element != null && !Children.Contains(element as UIElement))
                element = VisualTreeHelper.GetParent(element);
            return element as FrameworkElement;
        }

        /// <summary>
        /// Gets the element's bounds.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        private Rect GetElementBounds(FrameworkElement element)
        {
            // Layout slot offset by the current Margin, giving where the element appears now
            // during a drag.
            var bounds = LayoutInformation.GetLayoutSlot(element);
            return new Rect(bounds.Left + element.Margin.Left,
                            bounds.Top + element.Margin.Top,
                            bounds.Width,
                            bounds.Height);
        }

        /// <summary>
        /// Arranges the element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="margin">The margin.</param>
        /// <returns></returns>
        private AnimationTimeline ArrangeElement(FrameworkElement element, Thickness margin)
        {
            // FillBehavior.Stop releases the animated value at the end. The completion callback
            // then sets Margin locally, so the final position stays after the animation ends.
            var storyboard = new ThicknessAnimation
            {
                To = margin,
                Duration = TimeSpan.FromMilliseconds(250),
                FillBehavior = FillBehavior.Stop,
                EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseInOut }
            };
            element.Animate(FrameworkElement.MarginProperty, storyboard, () => element.Margin = margin);
            return storyboard;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the orientation.
        /// </summary>
        /// <value>
        /// The orientation.
        /// </value>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Gets the items control.
        /// </summary>
        /// <value>
        /// The items control.
        /// </value>
        protected virtual ItemsControl ParentItemsControl
        {
            get
            {
                DependencyObject parent = this;
                // Walks up the visual tree to the nearest ItemsControl. Returns null when there is
                // none, which makes the move after a drag throw.
                while (parent != null && !(parent is ItemsControl))
                    parent = VisualTreeHelper.GetParent(parent);
                return parent as ItemsControl;
            }
        }
        #endregion

        #region Measure and arrange

        int rows;
        int visibleChildren = 0;
        double rowHeight;
        /// <summary>
        /// When overridden in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement"/> derived class.
        /// </summary>
        /// <param name="constraint">The available size that parent elements can give to child elements.</param>
        /// <returns>
        /// The size that this <see cref="T:System.Windows.FrameworkElement"/> determines it needs during layout, based on its calculations of child element sizes.
        /// </returns>
        protected override Size MeasureOverride(Size constraint)
        {
            Size size = new Size();
            rows = 1;
            visibleChildren = 0;
            rowHeight = 0;

            if (Orientation == Orientation.Horizontal)
            {
                int rowCount = 0;
                double rowWidth = 0;
                double width = 0;

                foreach (UIElement child in InternalChildren)
                {
                    if (child.Visibility == Visibility.Collapsed) continue;
                    visibleChildren++;

                    Size desiredSize = new Size();
                    child.Measure(constraint); // Make sure to give child a chance to arrange properly
                    desiredSize = GetDesiredSize(child);

                    double itemWidth = desiredSize.Width;

                    if (rowHeight < desiredSize.Height)
                        rowHeight = desiredSize.Height;

                    // rowCount > 0 keeps at least one item on every row, even when that item alone
                    // is wider than the constraint.
                    if (rowWidth + itemWidth > constraint.Width && rowCount > 0) // Need a new row
                    {
                        if (width < rowWidth)
                        { // We're about to start a new row, now is a good time to remember how wide the current row is.
                            width = rowWidth;
                        }

                        rowWidth = itemWidth; // Start a new row.
                        rowCount = 1;
                        rows++;
                    }
                    else
                    {
                        rowWidth += itemWidth; // Another element in this row
                        rowCount++;
                    }
                }

                if (width < rowWidth)
                {
                    width = rowWidth;
                }

                // Each row gets the height of the tallest item across all rows, so every row has
                // equal height.
                size.Height = rowHeight * rows;
                // size.Width is still 0 at this point, so the infinity and NaN checks never fire.
                // The width is the widest row, capped at the constraint.
                size.Width = double.IsInfinity(size.Width) || double.IsNaN(size.Width) || width < constraint.Width ? width : constraint.Width;
            }
            else if(Orientation == Orientation.Vertical)
            {
                foreach (UIElement child in InternalChildren)
                {
                    if (child.Visibility == Visibility.Collapsed) continue;
                    visibleChildren++;
                    child.Measure(constraint);
                    var desiredSize = GetDesiredSize(child);
                    if (size.Width < desiredSize.Width) size.Width = desiredSize.Width;
                    size.Height += desiredSize.Height;
                }
            }

            return size;
        }

        /// <summary>
        /// When overridden in a derived class, positions child elements and determines a size for a <see cref="T:System.Windows.FrameworkElement"/> derived class.
        /// </summary>
        /// <param name="arrangeSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        /// <returns>
        /// The actual size that is used after the element is arranged in layout.
        /// </returns>
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            if (Orientation == Orientation.Horizontal) ArrangeOverrideOfHorizontal(arrangeSize);
            else if (Orientation == Orientation.Vertical) ArrangeOverrideOfVertical(arrangeSize);

            return arrangeSize;
        }

        /// <summary>
        /// Gets the layout clip.
        /// </summary>
        /// <param name="layoutSlotSize">Layout slot size.</param>
        /// <returns>
        /// A <see cref="T:System.Windows.Media.Geometry"/>.
        /// </returns>
        protected override Geometry GetLayoutClip(Size layoutSlotSize)
        {
            // With no clip, elements animated past the panel bounds stay visible.
            return null; /* Remove the clip geometry so we can have animations outside the populated area */
        }

        /// <summary>
        /// Returns the child's desired size minus its Margin, clamped at 0. Drag animations change
        /// Margin, and subtracting it keeps layout from reacting to those offsets.
        /// </summary>
        private Size GetDesiredSize(UIElement child)
        {
            Thickness margin = (Thickness)child.GetValue(FrameworkElement.MarginProperty);
            Size childDesiredSize = new Size();
            childDesiredSize.Height = Math.Max(0, child.DesiredSize.Height - margin.Top - margin.Bottom);
            childDesiredSize.Width = Math.Max(0, child.DesiredSize.Width - margin.Left - margin.Right);

            return childDesiredSize;
        }

        double[] GetItemWidths()
        {
            // Indexed by visible child only. The array length relies on visibleChildren from the
            // latest MeasureOverride.
            double[] widths = new double[visibleChildren];

            int rowIndex = 0;
            foreach (UIElement child in InternalChildren)
            {
                if (child.Visibility == Visibility.Collapsed) continue;
                Size childDesiredSize = GetDesiredSize(child);
                widths[rowIndex] = childDesiredSize.Width;
                rowIndex++;
            }
            return widths;
        }

        #region Horizontal
        /// <summary>
        /// Arranges rows top to bottom, but the row holding the selected item is shifted to the
        /// bottom. Rows below it move up one row height. The last item in each row is stretched to
        /// fill the remaining width.
        /// </summary>
        private void ArrangeOverrideOfHorizontal(Size arrangeSize)
        {
            bool rowsAreSame = rows > 1;
            int currentRow = 0;

            int[] elementsPerRow = new int[0];
            Vector currentOffset = new Vector();

            double[] itemWidths = GetItemWidths();

            if (rowsAreSame)
            {
                elementsPerRow = CalculateRows(arrangeSize.Width, itemWidths);
                currentRow = GetCurrentRow(elementsPerRow);

                if (Orientation == Orientation.Horizontal)
                {
                    // The selected row is placed in the last row position. After it is arranged,
                    // the offset wraps to 0, so the rows that followed it start from the top.
                    currentOffset.Y = (rows - 1 - currentRow) * rowHeight;
                }
            }

            int childIndex = 0;
            int row = 0;

            foreach (UIElement child in InternalChildren)
            {
                if (child.Visibility == Visibility.Collapsed)
                {
                    continue;
                }

                Thickness margin = (Thickness)child.GetValue(FrameworkElement.MarginProperty);
                double marginLeft = margin.Left;
                double marginRight = margin.Right;
                double marginTop = margin.Top;
                double marginBottom = margin.Bottom;

                // An item ends its row when its index matches a row break or when it is the last
                // visible item. Such an item takes up the rest of the row width.
                bool singleElementInRow = rowsAreSame && ((row < elementsPerRow.Length && elementsPerRow[row] == childIndex) || childIndex == visibleChildren - 1);

                // itemWidths has already been widened by CalculateRows, so each item also receives
                // its row's share of the spare space.
                Size childDesiredSize = new Size(itemWidths[childIndex], rowHeight);

                if (singleElementInRow)
                {
                    childDesiredSize.Width = arrangeSize.Width - currentOffset.X;
                }

                child.Arrange(new Rect(currentOffset.X, currentOffset.Y, childDesiredSize.Width, childDesiredSize.Height));

                Size size = childDesiredSize;
                size.Height = Math.Max(0, size.Height - marginTop - marginBottom);
                size.Width = Math.Max(0, size.Width - marginLeft - marginRight);

                currentOffset.X += childDesiredSize.Width; // Advance to next row/column

                if (!singleElementInRow)
                {
                    childIndex++;
                    continue;
                }

                if (row == currentRow && Orientation == Orientation.Horizontal)
                {
                    currentOffset.Y = 0;
                }
                else
                {
                    currentOffset.Y += rowHeight;
                }

                currentOffset.X = 0;
                row++;
                childIndex++;
            }
        }

        /// <summary>
        /// Returns the row containing the first visible child whose Selector.IsSelected is true.
        /// When no child is selected, or when there are no breaks, it falls back to the last row,
        /// which keeps the row layout unchanged.
        /// </summary>
        int GetCurrentRow(int[] rowBreaks)
        {
            int row = 0;
            int index = 0;

            if (rowBreaks.Length != 0)
            {
                foreach (UIElement child in InternalChildren)
                {
                    if (child.Visibility == Visibility.Collapsed) continue;

                    // The row of the selected element is the current row.
                    if ((bool)child.GetValue(Selector.IsSelectedProperty)) return row;

                    if (row < rowBreaks.Length && rowBreaks[row] == index)
                    {
                        row++;
                    }
                    index++;
                }
            }

            if (Orientation == Orientation.Horizontal)
            {
                row = rows - 1;
            }

            return row;
        }

        /// <summary>
        /// Distributes items over the row count found in MeasureOverride so the free space per
        /// element is as even as possible. Returns the index of the last item of each row except
        /// the final row. Returns an empty array when everything fits on one row. As a side effect
        /// it adds each row's best free space per element to itemWidths, so the caller's array ends
        /// up holding stretched widths.
        /// </summary>
        int[] CalculateRows(double constraint, double[] itemWidths)
        {
            double bestSpace = 0; // largest free space per element of the best distribution
            int count = itemWidths.Length;
            int rowsDiv = rows - 1; // number of divisions between rows

            double summedWidth = 0;
            int rowStart = 0;
            int[] breaks = new int[rowsDiv];
            int[] bestBreaks = new int[rowsDiv];
            int[] rowCount = new int[rows];
            double[] subtotal = new double[rows];
            double[] spaces = new double[rows];
            double[] bestSpaces = new double[rows];
            int row = 0;

            for (int i = 0; i < count; i++)
            {
                if (summedWidth + itemWidths[i] > constraint && rowStart > 0)
                {
                    subtotal[row] = summedWidth;
                    rowCount[row] = rowStart;
                    double newSpace = Math.Max(0, (constraint - summedWidth) / rowStart);
                    spaces[row] = newSpace;
                    breaks[row] = i - 1; // mark previous as end of row

                    if (bestSpace < newSpace)
                    {
                        bestSpace = newSpace;
                    }

                    row++;
                    summedWidth = itemWidths[i];
                    rowStart = 1;
                    continue;
                }
                summedWidth += itemWidths[i];

                if (itemWidths[i] != 0d)
                {
                    rowStart++;
                }
            }

            if (row == 0)
            {
                return new int[0];
            }

            subtotal[row] = summedWidth;
            rowCount[row] = rowStart;
            // rowStart counts only items of nonzero width, so a last row made only of zero-width
            // items would divide by zero here.
            double lastSpace = (constraint - summedWidth) / rowStart;
            spaces[row] = lastSpace;

            if (bestSpace < lastSpace)
            {
                bestSpace = lastSpace;
            }
            breaks.CopyTo(bestBreaks, 0);
            spaces.CopyTo(bestSpaces, 0);

            // Greedy rebalance. The row with the most free space per element takes the last item
            // of the row above it. It stops when the first row is already the widest, or when the
            // moved item would overflow the receiving row. bestBreaks keeps the distribution with
            // the smallest maximum space seen so far.
            while (true)
            {
                // Find the row with the most free space per element.
                int widestRow = 0;
                double maxSpace = 0;
                for (int r = 0; r < rows; r++)
                {
                    if (maxSpace < spaces[r])
                    {
                        maxSpace = spaces[r];
                        widestRow = r;
                    }
                }

                if (widestRow == 0) break;

                // Move the last element of the previous row into this row.
                int previousRow = widestRow - 1;
                // For example, with constraint 100 and widths [40,40,40], the rows come out as
                // [40,40] and [40]. The spaces are 10 and 60, so row 1 is widest and takes the
                // second item. That gives [40] and [40,40], with spaces 60 and 10, and a maximum
                // of 60, which is no better than before, so the first split is kept.
                double movedWidth = itemWidths[breaks[previousRow]];
                subtotal[widestRow] += movedWidth;

                if (!(subtotal[widestRow] <= constraint)) break;

                breaks[previousRow]--;
                rowCount[widestRow]++;
                subtotal[previousRow] -= movedWidth;
                rowCount[previousRow]--;
                spaces[previousRow] = (constraint - subtotal[previousRow]) / rowCount[previousRow];
                spaces[widestRow] = (constraint - subtotal[widestRow]) / rowCount[widestRow];

                double newMaxSpace = 0;
                for (int r = 0; r < rows; r++)
                {
                    if (newMaxSpace < spaces[r])
                    {
                        newMaxSpace = spaces[r];
                    }
                }

                if (newMaxSpace < bestSpace)
                {
                    bestSpace = newMaxSpace;
                    breaks.CopyTo(bestBreaks, 0);
                    spaces.CopyTo(bestSpaces, 0);
                }
            }

            // Spread the free space of each row over its elements.
            int spaceRow = 0;
            for (int i = 0; i < count; i++)
            {
                itemWidths[i] += bestSpaces[spaceRow];
                if (spaceRow < rowsDiv && bestBreaks[spaceRow] == i)
                {
                    spaceRow++;
                }
            }

            return bestBreaks;
        }
        #endregion

        #region Vertical
        void ArrangeOverrideOfVertical(Size layoutSize)
        {
            double y = 0;
            foreach (UIElement child in InternalChildren)
            {
                if (child.Visibility == Visibility.Collapsed) continue;
                Size desiredSize = GetDesiredSize(child);
                child.Arrange(new Rect(0, y, layoutSize.Width, desiredSize.Height));
                y += desiredSize.Height;
            }
        }
        #endregion

        #endregion
    }
}
