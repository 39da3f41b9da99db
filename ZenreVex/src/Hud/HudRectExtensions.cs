using System.Collections.Generic;
using System.Windows;

namespace ZenreVex.Hud
{
    public static class HudRectExtensions
    {
        /// <summary>The rectangle less a margin on every side; never smaller than nothing.</summary>
        public static Rect SubsctractMargin(this Rect rect, double margin)
        {
            return new Rect(rect.Left + margin, rect.Top + margin, System.Math.Max(0, rect.Width - 2 * margin), System.Math.Max(0, rect.Height - 2 * margin));
        }

        /// <summary>
        /// The rectangle with its top edge moved out by delta, the bottom staying: -30 takes a
        /// 30-unit strip off the top.
        /// </summary>
        public static Rect ExtentTop(this Rect rect, double delta)
        {
            return new Rect(rect.Left, rect.Top - delta, rect.Width, System.Math.Max(0, rect.Height + delta));
        }

        /// <summary>Puts the item at the index, any other copy of it taken out, so the list holds it once.</summary>
        public static void InsertAndRefresh<T>(this List<T> list, int index, T item)
        {
            list.Insert(index, item);
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (i != index && Equals(list[i], item))
                    list.RemoveAt(i);
            }
        }
    }
}
