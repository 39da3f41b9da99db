/*
 * Turns a logical border description into a WPF Border. GetRootView creates a fresh Border and
 * passes it through UpdateView, which applies thickness, brushes looked up through BrushCache, the
 * shared layout properties and an optional popup helper. AddChild places the child inside it.
 */
using System.Windows;
using System.Windows.Controls;
using ZenreVex.DataView.LogicalTree.Helpers;

namespace ZenreVex.DataView
{
    public partial class BorderLogical : FrameworkElementLogical
    {
        public Thickness BorderThickness;
        public string BorderBrush;
        public string Background;
        public IAssignPopupHelper AssignPopupHelper;

        public override FrameworkElement GetRootView()
        {
            var view = new Border();
            return UpdateView(view);
        }

        /// <summary>
        /// A Border holds a single child, so this replaces any earlier child.
        /// </summary>
        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            (rootView as Border).Child = child;
        }

        /// <summary>
        /// The view must be a Border, or the cast throws InvalidCastException.
        /// </summary>
        public FrameworkElement UpdateView(FrameworkElement view)
        {
            var border = (Border)view;
            // A null brush string leaves the border's current brush in place, so a reused border
            // keeps its old value; thickness is overwritten every time.
            if (BorderBrush != null)
            {
                border.BorderBrush = global::Common.BrushCache.Default.GetBrush(BorderBrush);
            }
            border.BorderThickness = BorderThickness;
            if (Background != null)
            {
                border.Background = global::Common.BrushCache.Default.GetBrush(Background);
            }
            SetProperties(border);
            if (AssignPopupHelper != null)
            {
                AssignPopupHelper.AssignPopup(border);
            }

            return view;
        }
    }
}
