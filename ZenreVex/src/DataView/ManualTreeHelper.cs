using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Builds and updates the WPF views of a logical tree (FrameworkElementLogical) by hand,
    /// without templates: each logical node makes its own view (GetRootView) and puts its
    /// children's views into it (AddChild). Each view remembers its logical node.
    /// </summary>
    public static class ManualTreeHelper
    {
        public static readonly DependencyProperty LogicalViewProperty = DependencyProperty.RegisterAttached(
            "LogicalView", typeof(FrameworkElementLogical), typeof(ManualTreeHelper), new PropertyMetadata(null));

        public static void SetLogicalView(this FrameworkElement element, FrameworkElementLogical logical)
        {
            element.SetValue(LogicalViewProperty, logical);
        }

        public static FrameworkElementLogical GetLogicalView(this FrameworkElement element)
        {
            return (FrameworkElementLogical)element.GetValue(LogicalViewProperty);
        }

        /// <summary>
        /// Makes the node's own view (not its children's) and puts it into the parent's view.
        /// </summary>
        public static FrameworkElement AddRootViewToParent(FrameworkElementLogical logical, FrameworkElement parentView, FrameworkElementLogical parentLogical)
        {
            var view = logical.GetRootView();
            logical.RootView = view;
            view.SetLogicalView(logical);
            parentLogical?.AddChild(parentView, view);
            return view;
        }

        /// <summary>
        /// Makes the views of the node and of all its children not made yet, the node's view put
        /// into parentView (its parent's view, or for a root the panel to hold it). A node whose
        /// view exists keeps it. The build stops when toCancel says so (a HUD update that is no
        /// longer wanted).
        /// </summary>
        public static FrameworkElement BuildVisualTree(FrameworkElement parentView, FrameworkElementLogical logical, Func<bool> toCancel)
        {
            if (logical == null || toCancel?.Invoke() == true)
                return null;

            var view = logical.RootView;
            if (view == null)
            {
                view = logical.GetRootView();
                logical.RootView = view;
                view.SetLogicalView(logical);
                // A root (a HUD's tree rebuilt for a new hand) goes straight into the panel given.
                if (logical.Parent != null && parentView != null)
                    logical.Parent.AddChild(parentView, view);
                else if (parentView is Panel panel)
                    panel.Children.Add(view);
            }

            BuildNotInitializedChildren(view, logical, toCancel);
            logical.IsInitialized = true;
            logical.RequiresUpdate = false;
            return view;
        }

        /// <summary>
        /// Builds the children of the node that have no view yet (the tabs of a popup not built
        /// when it opened).
        /// </summary>
        public static void BuildNotInitializedChildren(FrameworkElement rootView, FrameworkElementLogical logical, Func<bool> toCancel)
        {
            if (logical?.Children == null)
                return;

            foreach (var child in logical.Children.ToList())
            {
                if (toCancel?.Invoke() == true)
                    return;

                if (!child.IsInitialized || child.RootView == null)
                    BuildVisualTree(rootView, child, toCancel);
            }
        }

        /// <summary>
        /// Brings the views up to date with the logical tree: each node that RequiresUpdate
        /// updates its view (a new view replaces the old one in the parent), the views of
        /// children no longer in the tree are taken out and those of new children built.
        /// </summary>
        public static void UpdateVisualTree(FrameworkElementLogical logical, Func<bool> toCancel = null)
        {
            if (logical?.RootView == null || toCancel?.Invoke() == true)
                return;

            if (logical.RequiresUpdate)
            {
                var oldView = logical.RootView;
                var newView = logical.UpdateRootView(oldView);
                if (!ReferenceEquals(oldView, newView))
                {
                    logical.RootView = newView;
                    newView.SetLogicalView(logical);
                    var parentView = logical.Parent?.RootView;
                    if (parentView != null)
                    {
                        logical.Parent.RemoveChild(parentView, oldView);
                        logical.Parent.AddChild(parentView, newView);
                    }
                }

                if (logical.Children != null)
                {
                    foreach (var childView in logical.GetChildrenViews(logical.RootView).ToList())
                    {
                        var childLogical = childView.GetLogicalView();
                        if (childLogical != null && (childLogical.IsRemovedFromVisualTree || !logical.Children.Contains(childLogical)))
                            logical.RemoveChild(logical.RootView, childView);
                    }
                }

                BuildNotInitializedChildren(logical.RootView, logical, toCancel);
                logical.RequiresUpdate = false;
            }

            if (logical.Children == null)
                return;

            foreach (var child in logical.Children.ToList())
                UpdateVisualTree(child, toCancel);
        }
    }
}
