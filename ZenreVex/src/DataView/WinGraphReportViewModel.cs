using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The win graph of a set of hands: their running results after each hand, in the units and
    /// with the lines that the win graph options of cash or tournaments choose. It is empty until
    /// loaded.
    /// </summary>
    public class WinGraphReportViewModel : ObservableObject
    {
        /// <summary>
        /// More hands than this are drawn one point per several hands.
        /// </summary>
        private const int MaxPointsCount = 2000;

        private readonly List<ReportHandData> handDatas;
        private readonly bool isTournament;
        private WinGraphLinesViewModel lines;

        /// <summary>
        /// handDatas must be in date order.
        /// </summary>
        public WinGraphReportViewModel(List<ReportHandData> handDatas, bool isTournament)
        {
            this.handDatas = handDatas;
            this.isTournament = isTournament;
        }

        /// <summary>
        /// The lines to draw; null until LoadAsync has finished.
        /// </summary>
        public WinGraphLinesViewModel Lines
        {
            get { return lines; }
            private set
            {
                lines = value;
                RaisePropertyChanged("Lines");
            }
        }

        /// <summary>
        /// Builds the points on a worker thread and then shows them.
        /// </summary>
        public async Task LoadAsync()
        {
            // Options never saved yet are the defaults: net won only, in the first units.
            WinGraphOptions options = ConfigWinGraphOptions.I.GetOptions(isTournament) ?? new WinGraphOptions();
            List<WinGraphPoint> points = await Task.Run(() => GetPoints(handDatas, options));
            Lines = new WinGraphLinesViewModel(points, options.IsNetWonShown, options.IsAllinEvShown, options.IsWonAtSdShown, options.IsWonWithoutSdShown);
        }

        /// <summary>
        /// The running totals from the start (all zero) to after the last hand, placed as fractions
        /// of the graph: X by hands played, the amounts from the top (the largest shown amount, 0)
        /// to the bottom (the smallest, 1). Only the shown lines set the scale.
        /// </summary>
        public static List<WinGraphPoint> GetPoints(List<ReportHandData> handDatas, WinGraphOptions options)
        {
            var totals = new List<WinGraphVector> { new WinGraphVector() };
            int step = Math.Max(1, (handDatas.Count + MaxPointsCount - 1) / MaxPointsCount);
            var vector = new WinGraphVector();
            for (int i = 0; i < handDatas.Count; i++)
            {
                vector += handDatas[i];
                if ((i + 1) % step == 0 || i == handDatas.Count - 1)
                    totals.Add(vector);
            }

            AmountUnits units = options.AmountUnits;
            List<WinGraphPoint> points = totals.Select(v => new WinGraphPoint
            {
                X = handDatas.Count == 0 ? 0 : (double)v.HandsCount / handDatas.Count,
                AmountWon = v.AmountWonInUnits(units),
                AllinEv = v.AllInEvInUnits(units),
                AmountWonAtSd = new WinGraphVector { AmountWon = v.AmountWonAtSD, AmountWonInBB = v.AmountWonAtSDInBB }.AmountWonInUnits(units),
                AmountWonWithoutSd = new WinGraphVector { AmountWon = v.AmountWonWithoutSD, AmountWonInBB = v.AmountWonWithoutSDInBB }.AmountWonInUnits(units)
            }).ToList();

            List<double> shown = points.SelectMany(p => new[]
            {
                options.IsNetWonShown ? p.AmountWon : 0,
                options.IsAllinEvShown ? p.AllinEv : 0,
                options.IsWonAtSdShown ? p.AmountWonAtSd : 0,
                options.IsWonWithoutSdShown ? p.AmountWonWithoutSd : 0
            }).ToList();
            double max = shown.Max();
            double min = shown.Min();
            // A flat graph (no hands, or nothing won or lost) is drawn along the top.
            double height = max > min ? max - min : 1;

            return points.ConvertAll(p => new WinGraphPoint
            {
                X = p.X,
                AmountWon = (max - p.AmountWon) / height,
                AllinEv = (max - p.AllinEv) / height,
                AmountWonAtSd = (max - p.AmountWonAtSd) / height,
                AmountWonWithoutSd = (max - p.AmountWonWithoutSd) / height
            });
        }
    }
}
