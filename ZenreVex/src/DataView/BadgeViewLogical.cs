/*
 * Builds the WPF element that shows one badge. A text badge becomes a bordered text block, and any
 * other badge becomes a square border that holds its image. Both kinds take the badge's border
 * options and background, and they show the badge name as a tooltip only when DisplayTooltip is
 * set.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Logical element for badge display.
    /// </summary>
    public partial class BadgeViewLogical : FrameworkElementLogical
    {
        /// <summary>
        /// Data of the displayed badge.
        /// </summary>
        private readonly Badge badge;
        public static ImageCache ImageCache = Workflow.Get<ImageCache>();
        
        /// <inheritdoc />
        public override FrameworkElement GetRootView()
        {
            if (this.badge.IsText)
            {
                return new Border
                {
                    Child = new TextBlock
                    {
                        Text = this.badge.Text,
                    }.WithFontOptions(this.badge.FontOptions),
                    Background = this.badge.Background.ToBrush(),
                    ToolTip = this.DisplayTooltip ? this.badge.Name : null,
                }.WithBorderOptions(this.badge.Border);
            }
            
            // Image case.
            var border = new Border().WithBorderOptions(this.badge.Border);
            // Image badges are square: both sides take the configured badge size, while text
            // badges size to their text.
            border.Height = border.Width = ConfigDataViewGeneral.I.BadgesSize;
            // The image is loaded only when a file name is set and the file exists at
            // ImageFilePath. Otherwise the border shows only its background.
            border.Child = this.badge.ImageFileName != null && File.Exists(this.badge.ImageFilePath) ? 
                new Image
                {
                    Source = new BitmapImage(new System.Uri(this.badge.ImageFilePath)),
                } : null;
            border.Background = this.badge.Background.ToBrush();
            if (this.DisplayTooltip)
                border.ToolTip = this.badge.Name;
            return border;
        }

        /// <summary>
        /// Display badge tooltips.
        /// </summary>
        public bool DisplayTooltip;

        /// <inheritdoc />
        public override string ToString()
        {
            // The null-conditional keeps ToString from throwing when badge is null, which gives
            // "[B: ]".
            return string.Format("[B: {0}]", this.badge?.Name);
        }
    }
}
