/*
 * Turns brush text such as "Red" or "#FF0000" into WPF brushes and keeps one frozen instance per
 * string; Default and FilterGroupsBrushes are separate caches with separate contents.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Runtime.CompilerServices;

namespace Common
{
    public partial class BrushCache
    {
        public static BrushCache Default;
        public static BrushCache FilterGroupsBrushes;

        static BrushCache()
        {
            Default = new BrushCache();
            FilterGroupsBrushes = new BrushCache(); 
        }

        private readonly Dictionary<string, Brush> _brushCache = new Dictionary<string, Brush>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Brush GetBrush(string brushString)
        {
            if (String.IsNullOrEmpty(brushString))
                return null;

            Brush brush;
            // Keys use the dictionary's default case-sensitive comparison, so "Red" and "red" get
            // separate entries.
            if (_brushCache.TryGetValue(brushString, out brush))
                return brush;

            brush = (Brush) new BrushConverter().ConvertFromString(brushString);

            if (brush != null)
            {
                _brushCache.Add(brushString, brush);
                // Freezing makes the shared brush immutable, so one caller cannot change a brush
                // handed out to others.
                brush.Freeze();
            }

            return brush;
        }
    }
}
