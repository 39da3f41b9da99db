using System.Windows;
using System.Windows.Input;
using Common;

namespace ZenreVex.Replayer
{
    /// <summary>A hand's history as the room wrote it, to read and copy.</summary>
    public class HandHistoryWindowViewModel : ObservableObject
    {
        public HandHistoryWindowViewModel(string handHistory)
        {
            HandHistory = handHistory;
            CopyCommand = new RelayCommand(() => Clipboard.SetText(HandHistory ?? string.Empty));
        }

        public string HandHistory { get; }
        public ICommand CopyCommand { get; }
    }
}
