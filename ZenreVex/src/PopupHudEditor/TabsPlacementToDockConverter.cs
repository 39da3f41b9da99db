using System;
using System.Globalization;
using System.Windows.Controls;
using Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Where a popup's tabs go: on top, at the left or at the bottom.
    /// </summary>
    public class TabsPlacementToDockConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as PopupTabsPlacement? ?? PopupTabsPlacement.TopLeft)
            {
                case PopupTabsPlacement.LeftTop:
                    return Dock.Left;
                case PopupTabsPlacement.BottomLeft:
                case PopupTabsPlacement.Down:
                    return Dock.Bottom;
                default:
                    return Dock.Top;
            }
        }
    }
}
