using System.Windows.Input;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The popup and HUD editor: the popup being edited (RootPopup), the popup whose item was
    /// selected last (SelectedPopup, a popup inside a tabs item included) and the selected item
    /// that the properties panel shows. Undo and redo act on the selected page of the selected
    /// popup.
    /// </summary>
    public abstract class EditorViewModel : ObservableObject
    {
        private PopupViewModel _rootPopup;
        private PopupViewModel _selectedPopup;
        private object _selectedItem;

        public PopupViewModel RootPopup
        {
            get => _rootPopup;
            protected set
            {
                _rootPopup = value;
                RaisePropertyChanged(nameof(RootPopup));
                SelectedPopup = value;
                SelectedItem = null;
            }
        }

        public PopupViewModel SelectedPopup
        {
            get => _selectedPopup;
            set
            {
                _selectedPopup = value;
                RaisePropertyChanged(nameof(SelectedPopup));
            }
        }

        /// <summary>
        /// The content of the page item, or the table cell, selected last.
        /// </summary>
        public object SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        public ICommand UndoCommand => new RelayCommand(() => CurrentUndoRedoManager.Undo(), () => CurrentUndoRedoManager?.HasUndoOperations == true);

        public ICommand RedoCommand => new RelayCommand(() => CurrentUndoRedoManager.Redo(), () => CurrentUndoRedoManager?.HasRedoOperations == true);

        public ICommand PreviewCommand => new RelayCommand(PreviewExecute, PreviewCanExecute);

        public abstract ICommand SaveCommand { get; }

        public abstract string EditorTitle { get; }

        private UndoRedoManager CurrentUndoRedoManager => (SelectedPopup ?? RootPopup)?.SelectedStatPage?.UndoRedoManager;

        /// <summary>
        /// Called by a page item or a cell when it is selected: the properties panel shows it, and
        /// the popup it is on becomes the selected popup.
        /// </summary>
        public void OnItemInWorkingAreaSelected(object item)
        {
            SelectedItem = item;
            if (item is ViewModelBase viewModel)
                SelectedPopup = viewModel.FindParent<PopupViewModel>() ?? RootPopup;
        }

        public abstract bool PreviewCanExecute();

        public abstract void PreviewExecute();
    }
}
