/*
 * Builds the graphs tab of the player statistics view as a TabItem. Its header is a white
 * rectangle masked by a shared, frozen icon brush. Its content depends on _isTournament:
 * tournaments get a view of the tournament summaries plus the report data, and cash games get a
 * view of the report data alone.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Common;
using System.Windows.Controls;
using System.Windows.Shapes;
using ZenreVex.DataModel;
using MaterialGglDesign;

namespace ZenreVex.DataView
{
    public partial class GraphsTabItemLogical : FrameworkElementLogical
    {
        private readonly PlayerStatisticsData _playerStatisticsData;
        private readonly bool _isTournament;
        public static ImageBrush GraphsIconBrush;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static GraphsTabItemLogical()
        {
            GraphsIconBrush = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/ZenreVex;component/Resources/Icons/MeldetecTalbevik/graph_22x15.png")));
            // Freezing makes the static brush read-only, so every tab header can share it and it
            // can be used across threads.
            GraphsIconBrush.Freeze();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Windows.FrameworkElement GetRootView()
        {
            // The icon is drawn through OpacityMask, so the white fill shows only where the 22 by
            // 15 image is opaque.
            var tabItem = new TabItem
            {
                Header = new Rectangle { Fill = System.Windows.Media.Brushes.White, OpacityMask = GraphsIconBrush, Width = 22, Height = 15 },
                Padding = new System.Windows.Thickness(8, 4, 8, 4)
            };

            // Casting one branch to MaterialTabControl gives the conditional a common type, so
            // AlignLeftTop applies to whichever view is chosen.
            tabItem.Content = (_isTournament
                ? new TournamentsWinGraphsByPeriod(_playerStatisticsData.TournamentSummaries, _playerStatisticsData.ReportData)
                 : (MaterialTabControl)new CashGraphsByPeriods(_playerStatisticsData.ReportData)).AlignLeftTop();
            return tabItem;
        }
    }
}
