/*
 * Holds a thumb's index and notifies binding clients whenever the index is set.
 */
using Common;

namespace ZenreVex.PopupHudEditor
{
    public class StatsTableThumbViewModel : ObservableObject
    {
        private int index;

        public int Index
        {
            get => index;
            set {
                index = value;
                RaisePropertyChanged(nameof(Index));
            }
        }
    }
}
