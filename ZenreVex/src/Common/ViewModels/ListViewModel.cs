using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common.UndoRedo.Interfaces;

namespace ZenreVex.Common
{
    /// <summary>
    /// Edits a list of models as a list of their view models. Adding and removing items is
    /// recorded by the undo manager when one is given. GetModel returns a new list of the items'
    /// models in their current order. It has no Model member, so in derived classes Model still
    /// names the ZenreVex.Model namespace.
    /// </summary>
    public class ListViewModel<TModel, TViewModel> : ObservableObject
        where TViewModel : ViewModelBase<TModel>
    {
        private readonly Func<TModel, TViewModel> _createViewModel;
        private ObservableCollection<TViewModel> _items;
        private TViewModel _selectedItem;

        public ListViewModel()
        {
            Items = new ObservableCollection<TViewModel>();
        }

        public ListViewModel(List<TModel> model, IUndoRedoManager undoRedoManager = null, Func<TModel, TViewModel> createViewModel = null)
        {
            UndoRedoManager = undoRedoManager;
            _createViewModel = createViewModel;
            SetModel(model);
        }

        public IUndoRedoManager UndoRedoManager { get; }

        public ObservableCollection<TViewModel> Items
        {
            get => _items;
            set
            {
                _items = value;
                RaisePropertyChanged(nameof(Items));
            }
        }

        public TViewModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        public ICommand AddNewItemCommand => new RelayCommand(OnAddNewItemExecute);

        public ICommand RemoveItemCommand => new RelayCommand<TViewModel>(RemoveItem, x => x != null);

        public ICommand UndoCommand => new RelayCommand(() => UndoRedoManager.Undo(), () => UndoRedoManager != null && UndoRedoManager.HasUndoOperations);

        public ICommand RedoCommand => new RelayCommand(() => UndoRedoManager.Redo(), () => UndoRedoManager != null && UndoRedoManager.HasRedoOperations);

        public void SetModel(List<TModel> model)
        {
            Items = new ObservableCollection<TViewModel>((model ?? new List<TModel>()).Select(CreateViewModelInstance));
        }

        public List<TModel> GetModel()
        {
            return Items.Select(x => x.GetModel()).ToList();
        }

        /// <summary>
        /// Adds a view model of a new model at the end.
        /// </summary>
        public virtual void OnAddNewItemExecute()
        {
            AddItem(CreateViewModelInstance(CreateNewItemModel()));
        }

        public virtual TModel CreateNewItemModel()
        {
            return (TModel)Activator.CreateInstance(typeof(TModel));
        }

        /// <summary>
        /// The view model of an item: made by the delegate given to the constructor, else by the
        /// view model type that TModel names with [ViewModel], else a TViewModel; its constructor
        /// takes (model, setModel, parent) or (model).
        /// </summary>
        public virtual TViewModel CreateViewModelInstance(TModel model)
        {
            if (_createViewModel != null)
                return _createViewModel(model);

            Type viewModelType = ViewModelAttribute.GetViewModelType(typeof(TModel));
            if (viewModelType == null || !typeof(TViewModel).IsAssignableFrom(viewModelType))
                viewModelType = typeof(TViewModel);

            if (viewModelType.GetConstructor(new[] { typeof(TModel), typeof(bool), typeof(object) }) != null)
                return (TViewModel)Activator.CreateInstance(viewModelType, model, true, this);

            return (TViewModel)Activator.CreateInstance(viewModelType, model);
        }

        public void AddItem(TViewModel item)
        {
            InsertItem(Items.Count, item);
        }

        public void InsertItem(int index, TViewModel item)
        {
            Items.Insert(index, item);
            UndoRedoManager?.Push(x => x.RemoveItem(item), this, nameof(InsertItem));
        }

        public void RemoveItem(TViewModel item)
        {
            int index = Items.IndexOf(item);
            if (index < 0)
                return;

            Items.RemoveAt(index);
            UndoRedoManager?.Push(x => x.InsertItem(index, item), this, nameof(RemoveItem));
        }
    }
}
