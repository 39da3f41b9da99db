/*
 * Holds serializable font settings (size, color name, bold, underline) with value equality,
 * copying and a default, and also provides an attached property that pushes a view model's font
 * settings onto a TextBlock or TextBox. When the property is set, the settings are applied at once
 * and again on every PropertyChanged of the view model. IsDefault and the text-block apply step
 * both rely on the Default instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using JetBrains.Annotations;
using ProtoBuf;

namespace ZenreVex.Common
{
    [System.Serializable]
    [ProtoContract]
    [PublicAPI]
    public class FontOptions : ICloneable<FontOptions>, IHasDefault<FontOptions>, IHasIsDefault, System.IEquatable<FontOptions>
    {
        /// <summary>
        /// The attached property is registered with TextBoxExtensions as its owner type. Values
        /// that are not a FontOptionsViewModel are ignored.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached("Value", typeof(FontOptionsViewModel),
            typeof(TextBoxExtensions), new PropertyMetadata(null, (dependencyObject, args) =>
            {
                var fontOptions = args.NewValue as FontOptionsViewModel;
                if (fontOptions == null) return;
                var textBlock = dependencyObject as TextBlock;
                if (textBlock != null)
                {
                    SetFontOptions(fontOptions, textBlock);
                    // Subscribing keeps the text block in step with later edits to the view model,
                    // not just its state at assignment.
                    fontOptions.PropertyChanged += (s, e1) => SetFontOptions(fontOptions, textBlock);
                }

                var textBox = dependencyObject as TextBox;
                if (textBox != null)
                {
                    textBox.SetFontOptions(fontOptions);
                    fontOptions.PropertyChanged += (s, e1) => textBox.SetFontOptions(fontOptions);
                }
            }));

        public static FontOptionsViewModel GetValue(DependencyObject obj)
        {
            return (FontOptionsViewModel) obj.GetValue(ValueProperty);
        }

        public static void SetValue(DependencyObject obj, FontOptionsViewModel value)
        {
            obj.SetValue(ValueProperty, value);
        }

        private static void SetFontOptions(FontOptionsViewModel fontOptions, TextBlock textBlock)
        {
            if (fontOptions == null) return;

            if (textBlock != null)
            {
                textBlock.FontSize = fontOptions.FontSize;
                // A null Foreground falls back to the default color name, which BrushConverter
                // parses into a brush.
                textBlock.Foreground =
                    (Brush) new BrushConverter().ConvertFromString(fontOptions.Foreground ?? Default.Foreground);
                textBlock.FontWeight = fontOptions.IsBold ? FontWeights.Bold : FontWeights.Normal;
                // Not underlined clears every text decoration on the block, not just the
                // underline.
                if (fontOptions.IsUnderlined)
                    textBlock.TextDecorations.Add(TextDecorations.Underline);
                else
                    textBlock.TextDecorations.Clear();
            }
        }

        /// <summary>
        /// FontSize is the only member marked required for protobuf serialization.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public double FontSize { get; set; }
        [ProtoMember(2)] public string Foreground { get; set; }
        [ProtoMember(3)] public bool IsBold { get; set; }
        [ProtoMember(4)] public bool IsUnderlined { get; set; }

        /// <summary>
        /// Each access builds a new instance, so callers can change the result without affecting
        /// later defaults.
        /// </summary>
        public static FontOptions Default => new FontOptions
        {
            FontSize = 14,
            Foreground = "LightGray",
            IsBold = false,
            IsUnderlined = false
        };

        public FontOptions Clone()
        {
            return new FontOptions
            {
                FontSize = FontSize,
                Foreground = Foreground,
                IsBold = IsBold,
                IsUnderlined = IsUnderlined
            };
        }

        FontOptions IHasDefault<FontOptions>.Default()
        {
            return Default;
        }

        public bool IsDefault()
        {
            return Default.Equals(this);
        }

        public bool Equals(FontOptions other)
        {
            // FontSize is compared with a 1e-06 tolerance, while the other three fields must match
            // exactly.
            return FontSize.IsAlmostEqual(other.FontSize, 1e-06) && Foreground == other.Foreground && IsBold == other.IsBold &&
                   IsUnderlined == other.IsUnderlined;
        }

        /// <summary>
        /// Delegates to CopyFrom on the target, so both directions share one field list.
        /// </summary>
        public void CopyTo(FontOptions other)
        {
            other.CopyFrom(this);
        }

        public void CopyFrom(FontOptions other)
        {
            FontSize = other.FontSize;
            Foreground = other.Foreground;
            IsBold = other.IsBold;
            IsUnderlined = other.IsUnderlined;
        }

        public override string ToString()
        {
            // For LightGray, size 14 and bold only, this gives "LightGray; 14; bold;". With
            // underline also set, "underlined;" follows with no space.
            return $"{Foreground}; {FontSize};{(IsBold ? " bold;" : null)}{(IsUnderlined ? "underlined;" : null)}";
        }
    }
}
