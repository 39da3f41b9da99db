/*
 * Holds the graph's points and series visibility flags for binding, and picks the point nearest a
 * horizontal position for highlighting. HighlightPoint takes a position where 0 or below means the
 * first point and 1 or above means the last, then sets HighlightedPoint. UnhighlightPoint clears
 * it to null. Only HighlightedPoint raises PropertyChanged, so later changes to the other
 * properties are not announced to bindings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Common;

namespace ZenreVex.DataView
{
    public class WinGraphLinesViewModel : ObservableObject
    {
        private List<WinGraphPoint> points;
        private bool isNetWonVisible;
        private bool isAllinEvVisible;
        private bool isWonAtSdVisible;
        private bool isWonWithoutSdVisible;        
        private WinGraphPoint? highlightedPoint;

        /// <summary>
        /// Точки, которые будут нанесены на график
        /// </summary>
        public List<WinGraphPoint> Points
        {
            get { return points; }
            set { points = value; }
        }

        //Надо создавать разные флаги для разных рав чтобы при переключении не измнялся цвет линии
        public bool IsNetWonVisible
        {
            get { return isNetWonVisible; }
            set { isNetWonVisible = value; }
        }

        public bool IsAllinEvVisible
        {
            get { return isAllinEvVisible; }
            set { isAllinEvVisible = value; }
        }

        public bool IsWonAtSdVisible
        {
            get { return isWonAtSdVisible; }
            set { isWonAtSdVisible = value; }
        }

        public bool IsWonWithoutSdVisible
        {
            get { return isWonWithoutSdVisible; }
            set { isWonWithoutSdVisible = value; }
        }

        public WinGraphLinesViewModel(List<WinGraphPoint> points, bool isNetWonVisible, bool isAllinEvVisible, bool isWonAtSdVisible, bool isWonWithoutSdVisible)
        {
            Points = points;
            IsNetWonVisible = isNetWonVisible;
            IsAllinEvVisible = isAllinEvVisible;
            IsWonAtSdVisible = isWonAtSdVisible;
            IsWonWithoutSdVisible = isWonWithoutSdVisible;
        }

        public WinGraphPoint? HighlightedPoint {
            get { return highlightedPoint; }
            set
            {
                highlightedPoint = value;
                RaisePropertyChanged("HighlightedPoint");
            }
        }

        public void HighlightPoint(double pointX)
        {
            // An empty list returns early and leaves the current highlight unchanged.
            if (Points.Count == 0)
                return;

            if (Points.Count == 1 || pointX <= 0)
            {
                HighlightedPoint = Points[0];
                return;
            }

            if (pointX >= 1)
            {
                HighlightedPoint = Points.Last();
                return;
            }

            // The scan assumes X ascends, so distances fall until the nearest point and rise after
            // it; the first rise means the previous point was closest. With X values 0, 0.25, 0.5,
            // 1 and pointX 0.3, the distances are 0.3, 0.05, 0.2, so 0.25 is picked. Index i-1
            // never becomes -1, since no distance exceeds Double.MaxValue at i = 0.
            double minDistance = Double.MaxValue;
            for (int i = 0; i < Points.Count; i++)
            {
                double distance = Math.Abs(Points[i].X - pointX);
                // The strict comparison sends a tie to the later point. For pointX 0.375 with the
                // X values above, 0.125 comes twice and then 0.625, so 0.5 is picked.
                if (distance > minDistance)
                {
                    HighlightedPoint = Points[i - 1];
                    return;
                }
                else {
                    minDistance = distance;
                }
            }

            // Reached when the distances never rise, which means the last point is the nearest.
            HighlightedPoint = Points.Last();
        }

        public void UnhighlightPoint()
        {
            HighlightedPoint = null;
        }
    }
}
