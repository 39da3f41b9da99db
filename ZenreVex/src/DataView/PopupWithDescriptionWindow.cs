using System.Windows;
using Common;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A popup of a stat's details under its filter's description. The details scroll by
    /// themselves, so the window does not.
    /// </summary>
    public class PopupWithDescriptionWindow : PopupWindow
    {
        public PopupWithDescriptionWindow(FrameworkElement content, FrameworkElement description) : base(5, 5)
        {
            EnableRootScrollViewer = false;
            var panel = new DockPanel();
            if (description != null)
            {
                DockPanel.SetDock(description, Dock.Top);
                panel.Children.Add(description.WithMargin(0, 0, 0, 8));
            }
            panel.Children.Add(content);
            Content = panel;
        }
    }
}
