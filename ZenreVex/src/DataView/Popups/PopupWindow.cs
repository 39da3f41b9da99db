using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A borderless popup window on a dark background that opens next to the mouse (moved by
    /// left and top from it) and stays inside the monitor. Its content scrolls when it is taller
    /// than the window may be (see ReduceHeightToFitWorkingArea), unless EnableRootScrollViewer is
    /// off.
    /// </summary>
    public class PopupWindow : Window
    {
        private readonly ScrollViewer rootScrollViewer;
        private bool enableRootScrollViewer = true;

        public PopupWindow(double left, double top)
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            ShowActivated = false;
            Topmost = true;
            SizeToContent = SizeToContent.WidthAndHeight;
            Background = "#FF2D2D30".ToBrush();
            Foreground = Brushes.White;
            BorderBrush = "#FF505050".ToBrush();
            BorderThickness = new Thickness(1);
            Padding = new Thickness(4);

            rootScrollViewer = new ScrollViewer
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled
            };
            base.Content = rootScrollViewer;

            this.SetToOpenNearMouseToFitMonitor(left, top);
        }

        /// <summary>
        /// The content shown; it is put inside the root scroll viewer when that is on.
        /// </summary>
        public new object Content
        {
            get => enableRootScrollViewer ? rootScrollViewer.Content : base.Content;
            set
            {
                if (enableRootScrollViewer)
                    rootScrollViewer.Content = value;
                else
                    base.Content = value;
            }
        }

        public bool EnableRootScrollViewer
        {
            get => enableRootScrollViewer;
            set
            {
                if (enableRootScrollViewer == value)
                    return;

                var content = Content;
                rootScrollViewer.Content = null;
                base.Content = null;
                enableRootScrollViewer = value;
                base.Content = value ? rootScrollViewer : null;
                Content = content;
            }
        }

        /// <summary>
        /// A popup showing the content, opened near the mouse.
        /// </summary>
        public static PopupWindow Create(object content)
        {
            return new PopupWindow(5, 5) { Content = content };
        }

        /// <summary>
        /// A popup of a list of hands; the list scrolls by itself, so the window does not.
        /// </summary>
        public static PopupWindow CreateHandsListPopup(object handsList)
        {
            return new PopupWindow(5, 5) { EnableRootScrollViewer = false, Content = handsList };
        }

        /// <summary>
        /// Limits the window's height to the working area of the monitor (the root scroll viewer
        /// then scrolls the rest).
        /// </summary>
        public PopupWindow ReduceHeightToFitWorkingArea()
        {
            MaxHeight = SystemParameters.WorkArea.Height;
            return this;
        }
    }
}
