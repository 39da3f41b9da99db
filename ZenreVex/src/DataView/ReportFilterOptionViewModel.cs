using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One value the report filter can be narrowed to, with whether it is chosen.
    /// </summary>
    public class ReportFilterOptionViewModel<T> : ObservableObject
    {
        private bool isSelected;

        public ReportFilterOptionViewModel(T value, bool isSelected)
        {
            Value = value;
            this.isSelected = isSelected;
        }

        public T Value { get; }

        public string Title => Value.ToString();

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
    }
}
