/*
 * Renders up to four series of a win graph as connected segments built from one list of
 * WinGraphPoint values, with a fixed-colour pen for each series. Points and four visibility flags
 * arrive as dependency properties, and changing any of them triggers a redraw. OnRender walks the
 * list once and, for each consecutive pair of points, draws one segment for every visible series.
 * The pens are static, built and frozen once in the static constructor, and shared by every
 * instance.
 */
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using Common;

namespace ZenreVex.DataView
{
    public class WinGraphLines : FrameworkElement
    {
        /// <summary>
        /// AffectsRender reacts only when a new list is assigned. Adding to or changing the current
        /// list in place triggers no redraw.
        /// </summary>
        public static readonly DependencyProperty PointsProperty =
            DependencyProperty.Register("Points", typeof(List<WinGraphPoint>), typeof(WinGraphLines), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty IsNetWonVisibleProperty =
            DependencyProperty.Register("IsNetWonVisible", typeof(bool), typeof(WinGraphLines), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty IsAllinEvVisibleProperty =
            DependencyProperty.Register("IsAllinEvVisible", typeof(bool), typeof(WinGraphLines), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty IsWonAtSdVisibleProperty =
            DependencyProperty.Register("IsWonAtSdVisible", typeof(bool), typeof(WinGraphLines), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty IsWonWithoutSdVisibleProperty =
            DependencyProperty.Register("IsWonWithoutSdVisible", typeof(bool), typeof(WinGraphLines), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        //Перья для рисования линий. Типа как кисти, только для линий и границ
        static Pen green;
        static Pen yellow;
        static Pen blue;
        static Pen red;

        /// <summary>
        /// Надо заранее вычислить точки, которые будут нанесены на график
        /// </summary>
        public List<WinGraphPoint> Points
        {
            get { return (List<WinGraphPoint>)GetValue(PointsProperty); }
            set { SetValue(PointsProperty, value); }
        }

        public bool IsNetWonVisible
        {
            get { return (bool)GetValue(IsNetWonVisibleProperty); }
            set { SetValue(IsNetWonVisibleProperty, value); }
        }

        public bool IsAllinEvVisible
        {
            get { return (bool)GetValue(IsAllinEvVisibleProperty); }
            set { SetValue(IsAllinEvVisibleProperty, value); }
        }

        public bool IsWonAtSdVisible
        {
            get { return (bool)GetValue(IsWonAtSdVisibleProperty); }
            set { SetValue(IsWonAtSdVisibleProperty, value); }
        }

        public bool IsWonWithoutSdVisible
        {
            get { return (bool)GetValue(IsWonWithoutSdVisibleProperty); }
            set { SetValue(IsWonWithoutSdVisibleProperty, value); }
        }

        /// <summary>
        /// Runs once before the type is first used. Freeze makes each 2-unit-wide pen unmodifiable,
        /// so one instance can be shared by all controls and across threads without WPF tracking
        /// changes to it.
        /// </summary>
        static WinGraphLines()
        {
            green = new Pen(StringExtensions.ToBrush("#11bb73"), 2);
            green.Freeze();
            yellow = new Pen(StringExtensions.ToBrush("#fdff51"), 2);
            yellow.Freeze();
            blue = new Pen(StringExtensions.ToBrush("#3c9ff4"), 2);
            blue.Freeze();
            red = new Pen(StringExtensions.ToBrush("#e53e74"), 2);
            red.Freeze();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // A null or empty list draws nothing. A single point passes this check, but the loop
            // below never runs, so it draws nothing either.
            if (Points == null || Points.Count == 0)
                return;

            // point holds the start of the current segment, so n points give n−1 segments per
            // series. For example, 5 points with all four flags on draw 16 lines.
            WinGraphPoint point = Points[0];

            for (int i = 1; i < Points.Count; i++)
            {
                WinGraphPoint drawablePoint = Points[i];
                // The order of these four blocks sets the stacking, because later draws paint over
                // earlier ones. The net-won line is drawn last and sits on top wherever lines
                // overlap.
                if (IsAllinEvVisible)
                    drawingContext.DrawLine(yellow, new Point(point.X, point.AllinEv).Scale(RenderSize.Width, RenderSize.Height), new Point(drawablePoint.X, drawablePoint.AllinEv).Scale(RenderSize.Width, RenderSize.Height));
                if (IsWonAtSdVisible)
                {
                    drawingContext.DrawLine(blue, new Point(point.X, point.AmountWonAtSd).Scale(RenderSize.Width, RenderSize.Height), new Point(drawablePoint.X, drawablePoint.AmountWonAtSd).Scale(RenderSize.Width, RenderSize.Height));
                };
                if (IsWonWithoutSdVisible)
                {
                    drawingContext.DrawLine(red, new Point(point.X, point.AmountWonWithoutSd).Scale(RenderSize.Width, RenderSize.Height), new Point(drawablePoint.X, drawablePoint.AmountWonWithoutSd).Scale(RenderSize.Width, RenderSize.Height));                    
                }

                if (IsNetWonVisible)
                {
                    drawingContext.DrawLine(green, new Point(point.X, point.AmountWon).Scale(RenderSize.Width, RenderSize.Height), new Point(drawablePoint.X, drawablePoint.AmountWon).Scale(RenderSize.Width, RenderSize.Height));
                }
               
                // Without this shift every segment would start at the first point and fan out from
                // it instead of joining neighbouring points.
                point = drawablePoint;
            }
        }
    }
}
