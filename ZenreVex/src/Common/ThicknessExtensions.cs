using System.Windows;
using ZenreVex.Common;

namespace Common
{
    public static class ThicknessExtensions
    {
        public static bool IsDefault(this Thickness thickness)
        {
            return thickness.Left == 0 && thickness.Top == 0 && thickness.Right == 0 && thickness.Bottom == 0;
        }

        /// <summary>
        /// No side below zero.
        /// </summary>
        public static bool IsPositive(this Thickness thickness)
        {
            return thickness.Left >= 0 && thickness.Top >= 0 && thickness.Right >= 0 && thickness.Bottom >= 0;
        }

        public static Thickness Shift(this Thickness thickness, Thickness delta)
        {
            return thickness.Shift(delta.Left, delta.Top, delta.Right, delta.Bottom);
        }

        public static Thickness Shift(this Thickness thickness, double left, double top, double right, double bottom)
        {
            return new Thickness(thickness.Left + left, thickness.Top + top, thickness.Right + right, thickness.Bottom + bottom);
        }

        /// <summary>
        /// Each side divided by its own divisor, as a width shared by columns or a height by rows.
        /// </summary>
        public static Thickness Divide(this Thickness thickness, double left, double top, double right, double bottom)
        {
            return new Thickness(thickness.Left / left, thickness.Top / top, thickness.Right / right, thickness.Bottom / bottom);
        }

        public static Thickness Multiply(this Thickness thickness, double factor)
        {
            return new Thickness(thickness.Left * factor, thickness.Top * factor, thickness.Right * factor, thickness.Bottom * factor);
        }

        public static SerializableThickness ToSerializableThickness(this Thickness thickness)
        {
            return new SerializableThickness { Left = thickness.Left, Top = thickness.Top, Right = thickness.Right, Bottom = thickness.Bottom };
        }
    }
}
