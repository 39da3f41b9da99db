/*
 * Builds LockConfigOptions from the window's boxes and passes them to LockConfigHelper.LockConfig.
 * The window then shows the four locked counts, or the error message, in ResultText.
 */
using System;
using System.Globalization;
using System.Windows;

namespace LockConfig
{
    /// <summary>Reads the pack options, locks the user's entities and shows the counts.</summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private static double? ParseNullable(string text)
        {
            // Blank or whitespace text means no limit (null); other text is parsed with a dot as
            // the decimal separator, so "2.5" gives 2.5 and "2,5" throws FormatException.
            return string.IsNullOrWhiteSpace(text) ? (double?)null : double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private void LockButton_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The options are fully built before LockConfig is called, so a bad number stops
                // the run before the call is made; a check box left unset (null) counts as
                // unchecked.
                var result = LockConfigHelper.LockConfig(new LockConfigOptions
                {
                    PackName = PackNameBox.Text,
                    PackId = PackIdBox.Text,
                    MaxBb = ParseNullable(MaxBbBox.Text),
                    MaxBuyIn = ParseNullable(MaxBuyInBox.Text),
                    HideHudsPopupsInEditor = HideHudsPopupsInEditorBox.IsChecked == true,
                    HideFiltersInEditor = HideFiltersInEditorBox.IsChecked == true,
                    HideDisplayOptionsInHudEditor = HideDisplayOptionsInHudEditorBox.IsChecked == true,
                    HideAutoDescriptions = HideAutoDescriptionsBox.IsChecked == true,
                    RemoveIfNotPurchased = RemoveIfNotPurchasedBox.IsChecked == true
                });
                ResultText.Text = $"Filters: {result.FiltersLocked}, expression stats: {result.ExpressionStatsLocked}, " +
                                  $"HUD profiles: {result.HudProfilesLocked}, popup profiles: {result.PopupProfilesLocked}";
            }
            catch (Exception ex)
            {
                // Any failure, parse errors included, replaces the previous result text with its
                // message.
                ResultText.Text = ex.Message;
            }
        }
    }
}
