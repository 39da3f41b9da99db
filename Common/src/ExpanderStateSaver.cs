/*
 * Persists an Expander's open state. The constructor applies the stored value, then each collapse
 * or expand writes the new value back to the config and saves it.
 */
using System.Windows;

namespace Common
{
    public class ExpanderStateSaver
    {
        private readonly IExpanderStateConfig config;

        public ExpanderStateSaver(System.Windows.Controls.Expander expander, IExpanderStateConfig config)
        {
            this.config = config;
            // This is assigned before the handlers are added, so restoring the state does not
            // trigger a save.
            expander.IsExpanded = config.IsExpanded;
            expander.Collapsed += OnCollapsed;
            expander.Expanded += OnExpanded;
        }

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
