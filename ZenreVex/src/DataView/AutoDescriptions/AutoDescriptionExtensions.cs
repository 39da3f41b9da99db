/*
 * Wraps a UIElement as the content of a new AutoDescriptionORContainer expander, which stays
 * collapsed unless isExpanded is passed as true.
 */
using System.Windows;

namespace ZenreVex.DataView.AutoDescriptions
{
    public static class AutoDescriptionExtensions
    {
        public static AutoDescriptionORContainer PackIntoAutoDescriptionORContainer
            (this UIElement el, bool isExpanded = false) =>
            new AutoDescriptionORContainer
            {
                Content = el,
                IsExpanded = isExpanded
            };
    }
}
