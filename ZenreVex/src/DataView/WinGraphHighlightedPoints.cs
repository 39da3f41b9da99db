/*
 * Draws small filled dots that mark one chosen graph point on up to four series. It uses the same
 * WinGraphPoint fields, visibility flags and Scale calls as WinGraphLines, so each dot falls on a
 * line vertex when both elements have the same size. The view model in WinGraphLinesViewModel.cs
 * has a matching HighlightedPoint, which HighlightPoint sets and UnhighlightPoint clears. Each
 * change re-renders this element, and every dot uses the one Foreground brush.
 */
using System.Windows;
using System.Windows.Media;

using Common;

namespace ZenreVex.DataView
{
    public class WinGraphHighlightedPoints : FrameworkElement
    {
        /// <summary>
        /// AffectsRender makes WPF rerun OnRender whenever the point is set or cleared. Null is the
        /// default and draws nothing.
        /// </summary>
        public static readonly DependencyProperty HighlightedPointProperty =
            DependencyProperty.Register("HighlightedPoint", typeof(WinGraphPoint?), typeof(WinGraphHighlightedPoints), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// This uses plain PropertyMetadata without AffectsRender, so changing Foreground alone
        /// schedules no redraw. The new brush appears only on the next render caused by another
        /// property.
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register("Foreground", typeof(System.Windows.Media.Brush), typeof(WinGraphHighlightedPoints), new PropertyMetadata());

        /// <summary>
        /// Each visibility flag defaults to true and re-renders when it changes, so all four dots
        /// show until a flag is turned off.
        /// </summary>
        public static readonly DependencyProperty IsNetWonVisibleProperty =
            DependencyProperty.Register("IsNetWonVisible", typeof(bool), typeof(WinGraphHighlightedPoints), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty IsAllinEvVisibleProperty =
          DependencyProperty.Register("IsAllinEvVisible", typeof(bool), typeof(WinGraphHighlightedPoints), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty IsWonAtSdVisibleProperty =
          DependencyProperty.Register("IsWonAtSdVisible", typeof(bool), typeof(WinGraphHighlightedPoints), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

       public static readonly DependencyProperty IsWonWithoutSdVisibleProperty =
          DependencyProperty.Register("IsWonWithoutSdVisible", typeof(bool), typeof(WinGraphHighlightedPoints), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));
       

        /// <summary>
        /// Какую точку графика надо выделить (как в винграфе)
        /// </summary>
        public WinGraphPoint? HighlightedPoint
        {
            get { return (WinGraphPoint?)GetValue(HighlightedPointProperty); }
            set { SetValue(HighlightedPointProperty, value); }
        }

        public Brush Foreground
        {
            get { return (Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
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
        /// Draws one dot per visible series, all at the point's X. The Y comes from that series'
        /// value, and each data point is passed through Scale with the current render width and
        /// height.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            if (HighlightedPoint != null)
            {
                if (IsNetWonVisible)
                {
                    // A null pen means no outline, so the dot is only a filled circle with radius
                    // 2.5 on both axes, about 5 device-independent pixels across.
                    drawingContext.DrawEllipse(Foreground, null, new Point(HighlightedPoint.Value.X, HighlightedPoint.Value.AmountWon).Scale(RenderSize.Width, RenderSize.Height), 2.5, 2.5);
                }
                if (IsAllinEvVisible)
                {
                    drawingContext.DrawEllipse(Foreground, null, new Point(HighlightedPoint.Value.X, HighlightedPoint.Value.AllinEv).Scale(RenderSize.Width, RenderSize.Height), 2.5, 2.5);
                }
                if (IsWonAtSdVisible)
                {
                    drawingContext.DrawEllipse(Foreground, null, new Point(HighlightedPoint.Value.X, HighlightedPoint.Value.AmountWonAtSd).Scale(RenderSize.Width, RenderSize.Height), 2.5, 2.5);
                }

                if (IsWonWithoutSdVisible)
                {
                    drawingContext.DrawEllipse(Foreground, null, new Point(HighlightedPoint.Value.X, HighlightedPoint.Value.AmountWonWithoutSd).Scale(RenderSize.Width, RenderSize.Height), 2.5, 2.5);
                }
             
            }
        }
    }
}
