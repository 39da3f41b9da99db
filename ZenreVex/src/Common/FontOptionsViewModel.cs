/*
 * Copies a FontOptions into four bindable properties with SetModel and writes them back with
 * GetModel. Each setter raises PropertyChanged, even when the value is unchanged.
 */
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Edits a FontOptions: size, colour, bold and underline.
    /// </summary>
    public class FontOptionsViewModel : ViewModelBase<FontOptions>
    {
        private double _fontSize;
        private string _foreground;
        private bool _isBold;
        private bool _isUnderlined;

        public FontOptionsViewModel(FontOptions model) : base(model)
        {
        }

        public double FontSize
        {
            get { return _fontSize; }
            set
            {
                _fontSize = value;
                RaisePropertyChanged();
            }
        }

        public string Foreground
        {
            get { return _foreground; }
            set
            {
                _foreground = value;
                RaisePropertyChanged();
            }
        }

        public bool IsBold
        {
            get { return _isBold; }
            set
            {
                _isBold = value;
                RaisePropertyChanged();
            }
        }

        public bool IsUnderlined
        {
            get { return _isUnderlined; }
            set
            {
                _isUnderlined = value;
                RaisePropertyChanged();
            }
        }

        public override void SetModel(FontOptions model)
        {
            // A null model is stored here, and the next line then throws NullReferenceException.
            Model = model;
            FontSize = model.FontSize;
            // Foreground may be null; the FontOptionsExtensions helpers then draw with the default
            // colour.
            Foreground = model.Foreground;
            IsBold = model.IsBold;
            IsUnderlined = model.IsUnderlined;
        }

        public override FontOptions GetModel(FontOptions model)
        {
            // Writes into the given object and returns that same object; a null argument throws.
            model.FontSize = FontSize;
            model.Foreground = Foreground;
            model.IsBold = IsBold;
            model.IsUnderlined = IsUnderlined;
            return model;
        }
    }
}
