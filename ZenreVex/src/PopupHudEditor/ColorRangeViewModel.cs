/*
 * Edits one colour rule of a stat cell, which pairs a value range with a colour. SetModel wraps
 * the model's range and colour in their own view models, and GetModel reads them back into the
 * model it is given.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// One colour rule of a stat cell: values inside Range are drawn in Color.
    /// </summary>
    public class ColorRangeViewModel : ViewModelBase<ColorRange>
    {
        private RangeViewModel _range;
        private ColorPickerViewModel _color;

        /// <summary>
        /// A null model is replaced by a new ColorRange, so the base never receives null.
        /// </summary>
        public ColorRangeViewModel(ColorRange model) : base(model ?? new ColorRange())
        {
        }

        public RangeViewModel Range
        {
            get => _range;
            set
            {
                _range = value;
                RaisePropertyChanged(nameof(Range));
            }
        }

        public ColorPickerViewModel Color
        {
            get => _color;
            set
            {
                _color = value;
                RaisePropertyChanged(nameof(Color));
            }
        }

        public override void SetModel(ColorRange model)
        {
            // A rule saved without a range or a colour opens as zero to infinity in white, and
            // GetModel then saves those defaults.
            Range = new RangeViewModel(model.Range ?? ZenreVex.Common.Range.ZeroToInf);
            Color = new ColorPickerViewModel(model.Color ?? "White");
        }

        public override ColorRange GetModel(ColorRange model)
        {
            model.Range = Range.GetModel();
            model.Color = Color.SelectedColor;
            return model;
        }
    }
}
