/*
 * Defines a HeaderedContentControl whose template is built in code: a DockPanel with a toggle
 * button on top that shows the header, and a content presenter that fills the rest. IsCollapsed
 * links the two parts. The button's checked state writes it, and the presenter's visibility
 * follows it through a private converter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace ZenreVex.Common
{
    /// <summary>
    /// A side panel of an editor: a header that collapses and expands the content under it.
    /// </summary>
    public class CollapsableHeaderedPanel : HeaderedContentControl
    {
        /// <summary>
        /// Binds two-way by default, so a view model bound to IsCollapsed receives header clicks
        /// without Mode being set; starts expanded (false).
        /// </summary>
        public static readonly DependencyProperty IsCollapsedProperty = DependencyProperty.Register(
            nameof(IsCollapsed), typeof(bool), typeof(CollapsableHeaderedPanel),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        static CollapsableHeaderedPanel()
        {
            // The last child of a DockPanel fills the remaining space, so the content takes
            // everything below the header.
            var root = new FrameworkElementFactory(typeof(DockPanel));

            var header = new FrameworkElementFactory(typeof(ToggleButton));
            header.SetValue(DockPanel.DockProperty, Dock.Top);
            header.SetValue(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Left);
            // The button displays the control's Header, not its Content.
            header.SetValue(ContentControl.ContentProperty, new TemplateBindingExtension(HeaderProperty));
            // Checked means collapsed: each click toggles IsCollapsed on the templated control.
            header.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(IsCollapsed))
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Mode = BindingMode.TwoWay
            });
            root.AppendChild(header);

            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            // Only Visibility is bound here; the presenter shows the control's Content through its
            // default content source.
            content.SetBinding(VisibilityProperty, new Binding(nameof(IsCollapsed))
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Converter = new CollapsedToVisibilityConverter()
            });
            root.AppendChild(content);

            // Overriding the default Template gives every instance this template unless a style or
            // local value sets another.
            TemplateProperty.OverrideMetadata(typeof(CollapsableHeaderedPanel),
                new FrameworkPropertyMetadata(new ControlTemplate(typeof(CollapsableHeaderedPanel)) { VisualTree = root }));
        }

        public bool IsCollapsed
        {
            get => (bool)GetValue(IsCollapsedProperty);
            set => SetValue(IsCollapsedProperty, value);
        }

        private class CollapsedToVisibilityConverter : IValueConverter
        {
            public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // Only a boxed true collapses; false or null leave the content visible.
                return value is true ? Visibility.Collapsed : Visibility.Visible;
            }

            public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // Visibility never flows back to IsCollapsed.
                return Binding.DoNothing;
            }
        }
    }
}
