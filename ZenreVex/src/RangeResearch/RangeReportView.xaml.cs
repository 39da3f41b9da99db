/*
 * Fills every label, header and button of the report form with its localized string once the XAML
 * content exists.
 */
using System.Windows.Controls;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// One range report; its DataContext is the report's RangeReportViewModel.
    /// </summary>
    public partial class RangeReportView : UserControl
    {
        public RangeReportView()
        {
            // The named elements below exist only after this call, so it must run first.
            InitializeComponent();
            SettingsHeader.Header = Properties.RangeResearch.Settings;
            ReportNameText.Text = Properties.RangeResearch.ReportName;
            FishCheckBox.Content = Properties.RangeResearch.Fish;
            RegCheckBox.Content = Properties.RangeResearch.Reg;
            ColorMarkerText.Text = Properties.RangeResearch.ColorMarker;
            GameTypeText.Text = Properties.RangeResearch.GameType;
            RoomText.Text = Properties.RangeResearch.Room;
            AliasText.Text = Properties.RangeResearch.Alias;
            // The hands label is taken from the common strings and the stop button's text from the
            // main window's strings, not from the range research strings.
            HandsText.Text = Properties.Common.Hands;
            VpipText.Text = Properties.RangeResearch.Vpip;
            PfrText.Text = Properties.RangeResearch.Pfr;
            LimpText.Text = Properties.RangeResearch.Limp;
            ExpressionText.Text = Properties.RangeResearch.Expression;
            VerifyButton.Content = Properties.RangeResearch.Verify;
            PopupProfileText.Text = Properties.RangeResearch.PopupProfile;
            BuildButton.Content = Properties.RangeResearch.Build;
            RebuildButton.Content = Properties.RangeResearch.Rebuild;
            StopButton.Content = Properties.MainWindow.Stop;
            ReportHeader.Header = Properties.RangeResearch.Report;
            // The game type label appears twice, once in the settings and once over the report.
            ReportGameTypeText.Text = Properties.RangeResearch.GameType;
            PlayersHeader.Header = Properties.RangeResearch.Players;
            ShowPopupButton.Content = Properties.RangeResearch.CustomPopup;
            StatHeader.Header = Properties.Common.Stat;
            ValueHeader.Header = Properties.RangeResearch.Value;
            CasesHeader.Header = Properties.RangeResearch.Cases;
            OpportunitiesHeader.Header = Properties.RangeResearch.Opportunities;
            // The custom filter and custom popup each get a Choose and a Clear button with the
            // same two texts.
            CustomFilterChooseButton.Content = Properties.RangeResearch.Choose;
            CustomFilterClearButton.Content = Properties.RangeResearch.Clear;
            CustomPopupChooseButton.Content = Properties.RangeResearch.Choose;
            CustomPopupClearButton.Content = Properties.RangeResearch.Clear;
        }
    }
}
