using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// A colour chosen in the settings and editors, kept as its text (a colour name or #code);
    /// GetModel returns the chosen colour.
    /// </summary>
    public class ColorPickerViewModel : ViewModelBase<string>
    {
        private string _selectedColor;

        public ColorPickerViewModel(string color) : base(color)
        {
        }

        public string SelectedColor
        {
            get => _selectedColor;
            set
            {
                _selectedColor = value;
                RaisePropertyChanged(nameof(SelectedColor));
            }
        }

        public override void SetModel(string model)
        {
            SelectedColor = model;
        }

        public override string GetModel(string model)
        {
            return SelectedColor;
        }
    }
}
