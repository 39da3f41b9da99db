using System;
using System.Windows;
using ZenreVex.Config;
using ZenreVex.Entities;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Works out where a HUD goes over a table window. A HUD is laid out for a table client area of
    /// DesignedClientSize (its prescaled units) and scaled to the real table; the user's gaps give
    /// it room around the table. Scaling follows the table's width down to MinHudScaleRatio; with
    /// scaling off the HUD keeps its designed size.
    /// </summary>
    public static class HudScaleHelper
    {
        /// <summary>The table client area a HUD is laid out for.</summary>
        public static readonly Size DesignedClientSize = new Size(800, 550);

        public static HudTableArea GetHudTableArea(Rect tableClientArea)
        {
            ConfigHudGeneral config = ConfigHudGeneral.I;
            double scale = config.EnableHudScaling
                ? Math.Max(config.MinHudScaleRatio, Math.Min(1, tableClientArea.Width / DesignedClientSize.Width))
                : 1;
            return GetHudTableArea(tableClientArea, scale, config.HudAreaGapX, config.HudAreaGapY);
        }

        /// <summary>
        /// The area for a given scale and gaps (prescaled units). The prescaled client area is the
        /// table's client area divided by the scale; scaled back about its centre, the HUD's client
        /// area lies exactly over the table's, with the scaled gaps around it.
        /// </summary>
        public static HudTableArea GetHudTableArea(Rect tableClientArea, double scale, double gapX, double gapY)
        {
            double width = tableClientArea.Width / scale + 2 * gapX;
            double height = tableClientArea.Height / scale + 2 * gapY;
            double left = tableClientArea.Left - gapX * scale - (1 - scale) * width / 2;
            double top = tableClientArea.Top - gapY * scale - (1 - scale) * height / 2;

            return new HudTableArea
            {
                PrescaledArea = new Rect(left, top, width, height),
                PrescaledGapX = gapX,
                PrescaledGapY = gapY,
                ScaleX = scale,
                ScaleY = scale,
            };
        }
    }
}
