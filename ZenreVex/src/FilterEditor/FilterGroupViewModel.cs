using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// A group of hands of the postflop diagram or of boards: its name, short name, whether its
    /// hands count as weak, and the filter whose hands it holds.
    /// </summary>
    public class FilterGroupViewModel : MultiEntityViewModel<FilterGroup>
    {
        private string _abbreviation;
        private bool _isWeak;

        public FilterGroupViewModel(FilterGroup model) : base(model)
        {
        }

        public string Abbreviation
        {
            get => _abbreviation;
            set
            {
                _abbreviation = value;
                RaisePropertyChanged(nameof(Abbreviation));
            }
        }

        public bool IsWeak
        {
            get => _isWeak;
            set
            {
                _isWeak = value;
                RaisePropertyChanged(nameof(IsWeak));
            }
        }

        public string FilterName => Model.FilterId.GetFilter()?.Name;

        public override void SetModel(FilterGroup model)
        {
            base.SetModel(model);
            Abbreviation = model.Abbreviation;
            IsWeak = model.IsWeak;
        }

        public override FilterGroup GetModel(FilterGroup model)
        {
            base.GetModel(model);
            model.Abbreviation = Abbreviation;
            model.IsWeak = IsWeak;
            return model;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
