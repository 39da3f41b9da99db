// Stand-in for the MaterialGglDesign library, which no registry serves: only the members this
// program uses.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MaterialGglDesign
{
    /// <summary>
    /// A border that clips its child to its rounded corners, so the child's own background does
    /// not show past them.
    /// </summary>
    public class ClippingBorder : Border
    {
        protected override Size ArrangeOverride(Size finalSize)
        {
            Size arranged = base.ArrangeOverride(finalSize);
            if (Child != null)
                Child.Clip = GetClip(arranged);
            return arranged;
        }

        private Geometry GetClip(Size size)
        {
            Thickness border = BorderThickness;
            double width = Math.Max(0, size.Width - border.Left - border.Right);
            double height = Math.Max(0, size.Height - border.Top - border.Bottom);
            double radius = Math.Max(0, CornerRadius.TopLeft - Math.Max(border.Left, border.Top) / 2);

            var clip = new RectangleGeometry(new Rect(0, 0, width, height), radius, radius);
            clip.Freeze();
            return clip;
        }
    }
}
