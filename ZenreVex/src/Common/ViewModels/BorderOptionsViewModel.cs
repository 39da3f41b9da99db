using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Edits a BorderOptions: its colour and width.
    /// </summary>
    public class BorderOptionsViewModel : ViewModelBase<BorderOptions>
    {
        private string _borderBrush;
        private double _edgeValue;

        public BorderOptionsViewModel(BorderOptions model) : base(model)
        {
        }

        public string BorderBrush
        {
            get => _borderBrush;
            set
            {
                _borderBrush = value;
                RaisePropertyChanged();
            }
        }

        public double EdgeValue
        {
            get => _edgeValue;
            set
            {
                _edgeValue = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// No options (an item saved without a border) are edited as a new, empty border.
        /// </summary>
        public override void SetModel(BorderOptions model)
        {
            Model = model ?? new BorderOptions();
            BorderBrush = Model.BorderBrush;
            EdgeValue = Model.EdgeValue;
        }

        public override BorderOptions GetModel(BorderOptions model)
        {
            model.BorderBrush = BorderBrush;
            model.EdgeValue = EdgeValue;
            return model;
        }
    }
}
