/*
 * WPF markup converter that turns a bound badge id into a visual: the rendered badge view, or a
 * dim gray placeholder square when no badge has that id.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class BadgeIdToBadgeViewConvter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value is cast straight to int, so the binding must supply an integer id.
            var badge = MultyEntityExtensions.GetEntity<Badge>((int)value);
            if (badge is null)
            {
                // The placeholder uses the configured BadgesSize for both sides, so a missing
                // badge keeps the same footprint in the layout.
                return new Border
                {
                    Background = Brushes.DimGray,
                    Width = ConfigDataViewGeneral.I.BadgesSize,
                    Height = ConfigDataViewGeneral.I.BadgesSize
                };
            }

            return new BadgeViewLogical(badge).GetRootView();
        }
    }
}
