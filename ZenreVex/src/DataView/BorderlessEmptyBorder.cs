/*
 * Border that collapses to zero size when its content leaves no room inside the border thickness,
 * and skips drawing while its rendered height is near zero, so an empty border draws nothing.
 */
using Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZenreVex.DataView
{
    public class BorderlessEmptyBorder : Border
    {
        protected override Size MeasureOverride(Size constraint)
        {
            Size size = base.MeasureOverride(constraint);
            if (size.Width <= this.BorderThickness.Left + this.BorderThickness.Right
                || size.Height <= this.BorderThickness.Top + this.BorderThickness.Bottom)
            {
                return new Size();
            }

            return size;
        }

		protected override void OnRender(DrawingContext dc)
        {
            if (!this.ActualHeight.IsAlmostZero())
            {
                base.OnRender(dc);
            }
        }
    }
}
