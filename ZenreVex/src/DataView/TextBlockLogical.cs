using System.Windows;
using System.Windows.Controls;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Logical description of a one-line text; its view is a TextBlock in the FontOptions.
    /// </summary>
    public class TextBlockLogical : FrameworkElementLogical
    {
        public string Text;

        public FontOptions FontOptions = FontOptions.Default.Clone();

        public override FrameworkElement GetRootView()
        {
            return UpdateRootView(new TextBlock());
        }

        public override FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            var text = (TextBlock)rootView;
            text.Text = Text;
            text.WithFontOptions(FontOptions);
            return SetProperties(text);
        }
    }
}
