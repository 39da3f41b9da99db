using System;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// The filter editor's window: one filter (Filter), saved by Save; undo and redo act on the
    /// selected tab. Opened as a dialog, a save gives the saved filter as DialogResult and closes
    /// the window. A filter of a locked pack can't be saved.
    /// </summary>
    public class FilterEditorViewModel : ObservableObject
    {
        public event Action DialogSuccess;

        public FilterEditorViewModel(Filter entity)
        {
            // A new filter (no id yet) gets one and a name, so saving creates it.
            if (entity.Id == 0)
                entity.Id = IdHelper.GenerateUniqueId();
            if (string.IsNullOrWhiteSpace(entity.Name))
                entity.Name = "New filter";

            Filter = new FilterViewModel(entity);
        }

        public FilterViewModel Filter { get; }

        public bool IsInDialogMode { get; set; }

        /// <summary>
        /// The saved filter; null while nothing was saved in dialog mode.
        /// </summary>
        public Filter DialogResult { get; private set; }

        public bool IsEditable => !Filter.IsEditingBlocked;

        public ICommand SaveCommand => new RelayCommand(SaveExecute, () => !Filter.IsEditingBlocked);

        public ICommand UndoCommand => new RelayCommand(Filter.UndoExecute);

        public ICommand RedoCommand => new RelayCommand(Filter.RedoExecute);

        public void SaveExecute()
        {
            if (Filter.IsEditingBlocked)
                return;

            LogSessions.FilterEditor.LogMessage("User saved filter " + Filter.Name);
            Filter.SaveExecute();
            if (IsInDialogMode)
            {
                DialogResult = Filter.Model;
                DialogSuccess?.Invoke();
            }
        }
    }
}
