using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZenreVex.Common
{
    /// <summary>
    /// Owner of the attached FontOptions.Value property, and the styling it gives a text box.
    /// </summary>
    public static class TextBoxExtensions
    {
        /// <summary>
        /// Applies the options to the text box; a missing colour falls back to the default one.
        /// </summary>
        public static void SetFontOptions(this TextBox textBox, FontOptionsViewModel fontOptions)
        {
            if (fontOptions == null)
                return;

            textBox.FontSize = fontOptions.FontSize;
            textBox.Foreground = (Brush)new BrushConverter().ConvertFromString(fontOptions.Foreground ?? FontOptions.Default.Foreground);
            textBox.FontWeight = fontOptions.IsBold ? FontWeights.Bold : FontWeights.Normal;
            textBox.TextDecorations = fontOptions.IsUnderlined ? TextDecorations.Underline : null;
        }
    }
}
