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

        public override void SetModel(BorderOptions model)
        {
            Model = model;
            BorderBrush = model.BorderBrush;
            EdgeValue = model.EdgeValue;
        }

        public override BorderOptions GetModel(BorderOptions model)
        {
            model.BorderBrush = BorderBrush;
            model.EdgeValue = EdgeValue;
            return model;
        }
    }
}
