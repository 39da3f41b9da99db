/*
 * Builds ConfigContainer's default control template in code, once for the type: a DockPanel with
 * the reset button docked at the bottom and a ContentPresenter for the container's content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Config
{
    public partial class ConfigContainer
    {
        /// <summary>
        /// Shows the page with a "Reset to default" button under it.
        /// </summary>
        static ConfigContainer()
        {
            var root = new FrameworkElementFactory(typeof(DockPanel));

            var reset = new FrameworkElementFactory(typeof(Button));
            reset.SetValue(DockPanel.DockProperty, Dock.Bottom);
            reset.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            reset.SetValue(FrameworkElement.MarginProperty, new Thickness(8));
            reset.SetValue(ContentControl.ContentProperty, "Reset to default");
            // TemplateBinding ties the button's command to the container's own
            // ResetToDefaultCommand property.
            reset.SetValue(Button.CommandProperty, new TemplateBindingExtension(ResetToDefaultCommandProperty));
            root.AppendChild(reset);

            // The presenter is added last because DockPanel fills the remaining space with its
            // last child, so the page takes everything above the button.
            root.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));

            TemplateProperty.OverrideMetadata(typeof(ConfigContainer), new FrameworkPropertyMetadata(new ControlTemplate(typeof(ConfigContainer)) { VisualTree = root }));
        }
    }
}
