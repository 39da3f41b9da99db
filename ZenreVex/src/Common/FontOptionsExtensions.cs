/*
 * Applies the same four FontOptions settings to a Run or a TextBlock and returns that element, so
 * calls can be chained while building text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ZenreVex.Common
{
    /// <summary>
    /// Text styled by FontOptions: size, colour (the default colour when none is set), bold and
    /// underline.
    /// </summary>
    public static class FontOptionsExtensions
    {
        public static Run WithFontOptions(this Run run, FontOptions font)
        {
            run.FontSize = font.FontSize;
            run.Foreground = ToBrush(font);
            run.FontWeight = font.IsBold ? FontWeights.Bold : FontWeights.Normal;
            // Null removes any underline the element had.
            run.TextDecorations = font.IsUnderlined ? TextDecorations.Underline : null;
            return run;
        }

        public static TextBlock WithFontOptions(this TextBlock textBlock, FontOptions font)
        {
            textBlock.FontSize = font.FontSize;
            textBlock.Foreground = ToBrush(font);
            textBlock.FontWeight = font.IsBold ? FontWeights.Bold : FontWeights.Normal;
            textBlock.TextDecorations = font.IsUnderlined ? TextDecorations.Underline : null;
            return textBlock;
        }

        private static Brush ToBrush(FontOptions font)
        {
            // BrushConverter accepts colour names and hex strings such as "#FF0000", and a value
            // it cannot parse makes the call throw; a new brush is made on every call.
            return (Brush)new BrushConverter().ConvertFromString(font.Foreground ?? FontOptions.Default.Foreground);
        }
    }
}
