using System.Windows;

namespace Common
{
    public class ExpanderStateSaver
    {
        private readonly IExpanderStateConfig config;

        /// <summary>
        /// Every toggle is saved at once, so the last state persists even without a later save.
        /// </summary>
        void OnCollapsed(object sender, RoutedEventArgs e) {
            config.IsExpanded = false;
            config.Save();
        }

        void OnExpanded(object sender, RoutedEventArgs e) {
            config.IsExpanded = true;
            config.Save();
        }
    }
}
