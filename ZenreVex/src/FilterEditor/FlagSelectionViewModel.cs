using Common;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// One flag of a set of flags and whether it is chosen.
    /// </summary>
    public class FlagSelectionViewModel : ObservableObject
    {
        private bool _isSelected;

        public FlagSelectionViewModel(string title, long value, bool isSelected)
        {
            Title = title;
            Value = value;
            _isSelected = isSelected;
        }

        public string Title { get; }

        public long Value { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }
    }
}
