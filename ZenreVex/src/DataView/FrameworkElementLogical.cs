/*
 * Describes a WPF element as plain data and builds real elements from it. Subclasses create their
 * element in GetRootView and attach child elements in AddChild, and SetProperties copies margin,
 * alignment, grid and dock placement onto whatever element they build. The logical tree is held
 * through Parent and Children: AddLogicalChild links both ends, while RemoveLogicalChild drops the
 * child from the list and flags it. The fluent helpers change fields and return the same object so
 * calls can be chained.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ProtoBuf;

namespace ZenreVex.DataView
{
    [ProtoContract]
    public abstract class FrameworkElementLogical
    {
        public FrameworkElementLogical Parent;

        public bool IsInitialized;
        public bool RequiresUpdate;

        public Thickness Margin;
        public VerticalAlignment VerticalAlignment;
        public HorizontalAlignment HorizontalAlignment;
        /// <summary>
        /// AddLogicalChild and FirstChild need this to be non-null; RemoveLogicalChild and
        /// GetAllChildren treat null as having no children.
        /// </summary>
        public List<FrameworkElementLogical> Children;
        public int Column;
        public int Row;
        public int ColumnSpan;
        public int RowSpan;

        /// <summary>
        /// Set by RemoveLogicalChild and not cleared again by AddLogicalChild.
        /// </summary>
        public bool IsRemovedFromVisualTree;

        public Dock? Dock;

        private FrameworkElement _rootView;
        public FrameworkElement RootView { get => _rootView; set => _rootView = value; }

        public abstract FrameworkElement GetRootView();
        public virtual void AddChild(FrameworkElement rootView, FrameworkElement child) { }
        public virtual void RemoveChild(FrameworkElement rootView, FrameworkElement child) { }
        public virtual IEnumerable<FrameworkElement> GetChildrenViews(FrameworkElement rootView) { yield break; }

        public virtual void PopulateRootView(FrameworkElement rootView) { }

        public virtual FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            return rootView;
        }

        public FrameworkElementLogical FirstChild => Children.Count > 0 ? Children[0] : null;

        public void AddLogicalChild(FrameworkElementLogical child)
        {
            // Parent is linked before the child goes into the list, so the list only holds nodes
            // that point back here.
            child.Parent = this;
            Children.Add(child);
        }

        public void RemoveLogicalChild(FrameworkElementLogical child)
        {
            if(child == null)
            {
                throw new System.ArgumentNullException("child");
            }
            // The child's Parent is not cleared and still refers to this node.
            Children?.Remove(child);
            child.IsRemovedFromVisualTree = true;
        }

        public T SetProperties<T>(T el) where T : FrameworkElement
        {
            el.Margin = Margin;
            el.VerticalAlignment = VerticalAlignment;
            el.HorizontalAlignment = HorizontalAlignment;
            // Zero is skipped, and spans of 1 are skipped below, because these match the Grid
            // defaults; as a result, Column 0 leaves any Grid.Column already set on the element
            // unchanged.
            if(Column > 0)
            {
                Grid.SetColumn(el, Column);
            }
            if(Row > 0)
            {
                Grid.SetRow(el, Row);
            }
            if (ColumnSpan > 1)
            {
                Grid.SetColumnSpan(el, ColumnSpan);
            }
            if (RowSpan > 1)
            {
                Grid.SetRowSpan(el, RowSpan);
            }
            // A null Dock means DockPanel.Dock is left unset.
            if (Dock != null)
            {
                DockPanel.SetDock(el, Dock.Value);
            }
            return el;
        }

        public FrameworkElementLogical AlignTopLeft()
        {
            VerticalAlignment = VerticalAlignment.Top;
            HorizontalAlignment = HorizontalAlignment.Left;
            return this;
        }

        public FrameworkElementLogical AlignToCenter()
        {
            VerticalAlignment = VerticalAlignment.Center;
            HorizontalAlignment = HorizontalAlignment.Center;
            return this;
        }

        /// <summary>
        /// Missing sides default to 0, so WithMargin(5) gives Thickness(5, 0, 0, 0), a left margin
        /// only.
        /// </summary>
        public FrameworkElementLogical WithMargin(double left, double top = 0, double right = 0, double bottom = 0)
        {
            Margin = new Thickness(left, top, right, bottom);
            return this;
        }

        /// <summary>
        /// Method to find all children of some logical tree element
        /// </summary>
        public IEnumerable<FrameworkElementLogical> GetAllChildren()
        {
            // Depth-first pre-order: each child comes before its own descendants, e.g. A, A1, A2,
            // B. A node without a Children list has none.
            foreach(var child in Children ?? Enumerable.Empty<FrameworkElementLogical>())
            {
                yield return child;
                foreach(var gChild in child.GetAllChildren())
                {
                    yield return gChild;
                }
            }
        }
        
        /// <summary>
        /// The default spans of 1 are not applied by SetProperties, which sets spans only above 1.
        /// </summary>
        public FrameworkElementLogical SetColumnRow(int column, int row, int columnSpan = 1, int rowSpan = 1)
        {
            Column = column;
            Row = row;
            ColumnSpan = columnSpan;
            RowSpan = rowSpan;
            return this;
        }
    }
}
