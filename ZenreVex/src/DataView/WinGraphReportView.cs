/*
 * Stacks two layers bound to the Lines of the WinGraphReportViewModel in DataContext: the graph
 * lines, and above them the dots of the highlighted point. Mouse moves send Lines the pointer's
 * place as a fraction of the width, and leaving clears the highlight.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Shows a WinGraphReportViewModel (its DataContext): the lines, and under the mouse a dot on
    /// each shown line at the nearest point. The graph is loaded when the view first appears.
    /// </summary>
    public class WinGraphReportView : Grid
    {
        public WinGraphReportView()
        {
            MinHeight = 200;
            // A background makes the whole area, not only the lines, take the mouse.
            Background = Brushes.Transparent;

            var lines = new WinGraphLines();
            // It takes no hit tests, so the dots never take the pointer from the layer below.
            var highlighted = new WinGraphHighlightedPoints { Foreground = Brushes.White, IsHitTestVisible = false };
            // Every path starts at Lines, which is null until LoadAsync ends, so both layers show
            // nothing until then.
            Bind(lines, WinGraphLines.PointsProperty, "Lines.Points");
            Bind(lines, WinGraphLines.IsNetWonVisibleProperty, "Lines.IsNetWonVisible");
            Bind(lines, WinGraphLines.IsAllinEvVisibleProperty, "Lines.IsAllinEvVisible");
            Bind(lines, WinGraphLines.IsWonAtSdVisibleProperty, "Lines.IsWonAtSdVisible");
            Bind(lines, WinGraphLines.IsWonWithoutSdVisibleProperty, "Lines.IsWonWithoutSdVisible");
            Bind(highlighted, WinGraphHighlightedPoints.HighlightedPointProperty, "Lines.HighlightedPoint");
            Bind(highlighted, WinGraphHighlightedPoints.IsNetWonVisibleProperty, "Lines.IsNetWonVisible");
            Bind(highlighted, WinGraphHighlightedPoints.IsAllinEvVisibleProperty, "Lines.IsAllinEvVisible");
            Bind(highlighted, WinGraphHighlightedPoints.IsWonAtSdVisibleProperty, "Lines.IsWonAtSdVisible");
            Bind(highlighted, WinGraphHighlightedPoints.IsWonWithoutSdVisibleProperty, "Lines.IsWonWithoutSdVisible");
            Children.Add(lines);
            // Added last, so the dots are drawn over the lines.
            Children.Add(highlighted);

            MouseMove += (s, e) =>
            {
                // A view not yet measured has no width to divide by; a pointer at x 150 of 600
                // sends 0.25.
                if (ActualWidth > 0)
                    ViewModel?.Lines?.HighlightPoint(e.GetPosition(this).X / ActualWidth);
            };
            MouseLeave += (s, e) => ViewModel?.Lines?.UnhighlightPoint();

            // It is set before the await, so a later Loaded (the view shown again, or during
            // loading) never loads twice; with no view model yet, loading waits for the next
            // Loaded.
            bool loaded = false;
            Loaded += async (s, e) =>
            {
                if (loaded || ViewModel == null)
                    return;
                loaded = true;
                await ViewModel.LoadAsync();
            };
        }

        private WinGraphReportViewModel ViewModel => DataContext as WinGraphReportViewModel;

        private static void Bind(FrameworkElement element, DependencyProperty property, string path)
        {
            element.SetBinding(property, new Binding(path));
        }
    }
}
